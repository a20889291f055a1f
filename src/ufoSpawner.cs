/*
 * Once score reaches 200000 and the last spawned UFO no longer exists, a buffer grows by about 0.1
 * times spawnRate per second. Past 1 it spawns a UFO at (0, 10, -20) and sends it to a random
 * point just left or right of center at z 128.
 */
using UnityEngine;

public class ufoSpawner : MonoBehaviour {
	
	public globalBehaviour gScript;
	public float spawnRate = 1f;
	private float spawnBuffer;
	public Transform ufoSpawn;
	private Transform curUFO;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (curUFO) {
			return;
		}

		if (gScript.score >= 200000) {
			spawnBuffer += Time.deltaTime * 0.1f * spawnRate * Random.Range (0.8f, 1.2f);
			if (spawnBuffer > 1f) {
			
				Transform ship = Instantiate (ufoSpawn, new Vector3 (0, 10, -20), Quaternion.Euler (0f, 180f, 0f));
				ufoBehaviour uScript = ship.GetComponent<ufoBehaviour> ();

				float x;
				
				if ((Random.Range (0f, 100f)) >= 50) {
					x = Random.Range (-0.6f, -0.5f);
				} else {
					x = Random.Range (0.45f, 0.56f);
				}
			
				curUFO = ship;
				uScript.dest = new Vector3 (x, Random.Range (34f, 35.5f), 128);
				spawnBuffer = Random.Range (-0.2f, 0.2f);
			}
		}
	}
}
