/*
 * Mirrors the player's steering on this pack's animator and tints its fuel and trail materials
 * from a fuel color and the player's momentum.
 */
using UnityEngine;

public class jetpack : MonoBehaviour
{
	public flyBehaviour player;
	public Color fuel;
	public Material fuelMaterial;
	Animator anim;
	public Renderer[] trailMaterials;
	public GameObject leftTrail, rightTrail, launchBurst;
	public Material trail;
	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator>();
	}
	float drain;
	// Update is called once per frame
	void Update ()
	{
		anim.SetFloat("hor", Mathf.Lerp(anim.GetFloat("hor"), player.hor, 3 * Time.deltaTime));
		anim.SetFloat("vert", Mathf.Lerp(anim.GetFloat("vert"), player.vert, 3 * Time.deltaTime));
		// After AddColor, drain runs from 1 to 0 over ten seconds, and fuel fades toward black
		// meanwhile.
		if (drain > 0)
		{
			drain -= Time.deltaTime * 0.1f;
			fuel = Color.Lerp(fuel, Color.black, Time.deltaTime * 0.1f);
		}

		if (fuel.r > 1) fuel.r = 1;
		if (fuel.g > 1) fuel.g = 1;
		if (fuel.b > 1) fuel.b = 1;
		float alpha = 0;
		// Trails are invisible below momentum 2; at momentum 4 the alpha is 0.3.
		if (player.momentum < 2)
			alpha = 0;
		else
			alpha = player.momentum * 0.075f;

		if (alpha > 1) alpha = 1;
		fuel.a = alpha;
			
		// The trail alpha is fuel alpha × momentum × 0.4, so 0.3 × 4 × 0.4 = 0.48. It is capped at
		// 1.5.
		trail.SetColor("_Color", (fuel * player.momentum) * 0.4f );
		if (trail.GetColor("_Color").a > 1.5f)
		{
			trail.SetColor("_Color", new Color(trail.GetColor("_Color").r, trail.GetColor("_Color").g, trail.GetColor("_Color").b, 1.5f));
		}
		fuelMaterial.SetColor("_Color", (fuel * player.momentum) * 0.3f );
		fuelMaterial.SetColor("_Color", new Color(fuel.r, fuel.g, fuel.b, 1));
	}

	public void AddColor(Color color)
	{
		// Colors add up in quarter steps and are clamped per channel in Update.
		fuel += color * 0.25f;
		drain = 1f;
	}

	public void Burst()
	{
		if(launchBurst)
		launchBurst.SetActive(true);
	}
}
