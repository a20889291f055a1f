using UnityEngine;

public class momentumCursor : MonoBehaviour
{
    public Transform target;
    public MeshRenderer mesh;
    public globalBehaviour gScript;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = target.eulerAngles;
        if (gScript.gameStarted)
        {
            mesh.enabled = true;
        }

        if (gScript.gameOver)
        {
            mesh.enabled = false;
        }
    }
}
