/*
 * Pushes this object's root away from overlapping objects outside its own hierarchy, ignoring the
 * player, terrain and orbs.
 */
using UnityEngine;

public class orbSpacer : MonoBehaviour {

	Vector3 prevPos;
	bool active;
	float tripBuffer;
	// Use this for initialization
	void Start ()
	{

	}

	void OnTriggerStay(Collider other)
	{
		if (other.transform.root != transform.root && other.transform.root.tag != "Player" && other.transform.tag != "Terrain" && other.transform.tag != "Orb")
		{
			
			// Each trigger step moves the root by a quarter of the offset: a neighbour 2 units to
			// the right pushes it 0.5 to the left.
			transform.root.position -= ((other.transform.position - transform.position) * 0.25f);
			active = true;
			tripBuffer = 1f;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.transform != transform)
		{
			active = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (active)
		{
			prevPos = transform.position;
			// tripBuffer falls 0.5 per second, so active clears about two seconds after the last
			// push.
			if (tripBuffer > 0)
			{
				tripBuffer -= Time.deltaTime * 0.5f;
			}
			if (tripBuffer < 0)
			{
				tripBuffer = 0;
				active = false;
			}
		}
	}
}
