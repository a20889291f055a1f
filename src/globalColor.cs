/*
 * Pushes gColor as the global shader colour and enables camera depth; in edit mode it repeats
 * every frame, in play mode once, then disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class globalColor : MonoBehaviour {

    public Color gColor = new Color(0.8f, 0.8f, 0.8f, 1f);
    // Use this for initialization
    void Start () {
        Camera cam = GetComponent<Camera>();
        cam.depthTextureMode = DepthTextureMode.Depth;
        Shader.SetGlobalColor("_globalColor", gColor);

        if (Application.isPlaying)
        {
            this.enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        Shader.SetGlobalColor("_globalColor", gColor);
    }
}
