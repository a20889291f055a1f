/*
 * Drives a wormhole ring that drifts toward -z at half of 7.5 times player momentum, spins, and
 * fades with momentum. When the player comes within 1 unit, it spawns a warp at its position,
 * hands it to the player and sets inWarp. The warp lasts 10 seconds and plays its exit animation
 * in the final second. Then the player is released and both the warp and the ring are destroyed.
 */
using UnityEngine;

public class warpRing : MonoBehaviour {

	/////////////////////SPINNING///////////////////////////
	float rot;
	public float spinSpeed;
	/////////////////////////////////////////////

	/////////////////////WARP///////////////////////////
	public bool spawn;
	public GameObject warpObj;
	GameObject curWarp;
	float warpLife;
	//////////////////////////////////////////////////////

	/////////////////ALPHA////////////////////////////////
	public SpriteRenderer ring;
	public SpriteRenderer inner;
	public flyBehaviour player;
	float alpha;
	//////////////////////////////////////////////////////

	bool played;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		////////////////SPAWN WARP///////////////////////////////////
		if (Vector3.Distance (transform.position, player.transform.position) < 1f
		    && !curWarp) {

			// The !curWarp test keeps a second warp from spawning while one exists.
			spawn = true;
			player.gScript.message.Broadcast (Shader.GetGlobalColor ("_globalColor"), "Worm Holllllle!");

		}

		if (!curWarp) {
			transform.position -= new Vector3 (0f, 0f, 7.5f * player.momentum * 0.5f) * Time.deltaTime;
		}
		/////////////////////////////////////////////////////////////////

		////////////////REVOLVING//////////////////////////////////////
		rot += Time.deltaTime * spinSpeed * 10;
		// rot grows by 10 times spinSpeed degrees per second.
		transform.eulerAngles = new Vector3 (0f, 0f, rot);
		/////////////////////////////////////////////////////////////////

		/////////////////FADING IN FROM DISTANCE/////////////////////////
		alpha = player.momentum * 0.2f;
		// alpha is momentum times 0.2, so momentum 5 gives full opacity.
		Color newRing = Color.white;
		newRing.a = alpha;
		if (ring)
			ring.color = newRing;
		
		Color newInner = Shader.GetGlobalColor ("_globalColor");
		newInner.a = alpha;
		if (inner)
			inner.color = newInner;
		//////////////////////////////////////////////////////////////////

		/////////////////////DO WARPS/////////////////////////////////////
		if (spawn) {
			if(ring)
				ring.enabled = false;
			if(inner)
				inner.enabled = false;
			if (curWarp) {
				Destroy (curWarp);
			}
				
				Transform localWarp = Instantiate (warpObj, transform.position, Quaternion.identity).transform;
				// Parenting, zeroing and then unparenting leaves the warp at the ring's position
				// but detached, so it does not spin with the ring.
				localWarp.parent = transform;
				localWarp.localPosition = Vector3.zero;
				player.warp = localWarp;
				player.inWarp = true;
				warpLife = 10f;
				curWarp = localWarp.gameObject;

				localWarp.parent = null;
				spawn = false;
		}
		
		if (curWarp) {
			warpLife -= Time.deltaTime;
			// played makes warpOut start only once, when under 1 second remains.
			if (warpLife < 1 && played == false) {
				curWarp.GetComponent<Animator>().Play("warpOut");
				played = true;
			}
			// The player's warp state is cleared before the warp and the ring are destroyed.
			if (warpLife < 0) {
				player.inWarp = false;
				player.warp = null;
				Destroy (curWarp);
				Destroy (gameObject);
			}
		}
		///////////////////////////////////////////////////////////////////
	}
}
