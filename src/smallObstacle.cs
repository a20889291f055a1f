/*
 * Gives an obstacle a random yaw and eases its height toward rise. It moves toward -z at 7.5 times
 * the player's momentum per second and is destroyed past z -10.
 */
using UnityEngine;

public class smallObstacle : MonoBehaviour {

	public float rise;
	public flyBehaviour player;

	// Use this for initialization
	void Start () {
		transform.eulerAngles = new Vector3 (0f, Random.Range (0f, 360f), 0f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.Lerp (transform.position, new Vector3 (transform.position.x, rise, transform.position.z), 5 * Time.deltaTime);
		transform.position -= new Vector3 (0f, 0f, 7.5f * player.momentum) * Time.deltaTime;
		if (transform.position.z < -10) {
			Destroy (gameObject);
		}
	}
}
