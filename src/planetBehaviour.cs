/*
 * Recolors the planet's atmosphere, water and continents each frame from the global shader color,
 * blended by settings.cInt. At 0 the air is light grey and both surfaces use wColor.
 */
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
		Color air = Color.Lerp(gTint, Shader.GetGlobalColor("_globalColor"), settings.cInt);
		// sharedMaterial is edited, so every renderer using these materials changes too.
		atmosphere.sharedMaterial.SetColor("_Color", air);

		Color water = Color.Lerp(wColor, new Color(1-air.r, 1-air.g, 1-air.b, (0-air.a)), settings.cInt);
		Color continent = Color.Lerp(wColor, new Color(0.3f - air.r, 0.25f - air.g, 0.5f - air.b, (0 - air.a)), settings.cInt);

		Renderer planet = GetComponent<Renderer>();
		planet.sharedMaterial.SetColor("_continentColor", continent);
		planet.sharedMaterial.SetColor("_waterColor", water);
	}
}
