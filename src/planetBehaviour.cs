using UnityEngine;

public class planetBehaviour : MonoBehaviour {

	public Color wColor, gColor;
	public Renderer atmosphere;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update ()
	{
		Color gTint = new Color(0.8f, 0.8f, 0.8f);
		Color a = Color.Lerp(gTint, Shader.GetGlobalColor("_globalColor"), settings.cInt);
		atmosphere.sharedMaterial.SetColor("_Color", a);

		Color c = Color.Lerp(wColor, new Color(1-a.r, 1-a.g, 1-a.b, (0-a.a)), settings.cInt);
		Color d = Color.Lerp(wColor, new Color(0.3f - a.r, 0.25f - a.g, 0.5f - a.b, (0 - a.a)), settings.cInt);

		Renderer p = GetComponent<Renderer>();
		p.sharedMaterial.SetColor("_continentColor", d);
		p.sharedMaterial.SetColor("_waterColor", c);
	}
}
