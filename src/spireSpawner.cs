/*
 * Builds a pool of 30 spires from random prefabs under spirePool at start. While flight distance
 * is from 5500 to below 10500, or 16500 and up, it releases them one at a time in round-robin
 * order to a random spot at z 100. The release rate follows a buffer that grows with spawnRate, a
 * slowly rising speedBooster, random jitter and player momentum.
 */
using UnityEngine;

public class spireSpawner : MonoBehaviour {
	
	public globalBehaviour gScript;
	public float spawnRate = 1f;
	private float spawnBuffer;
	public Transform spireSpawn;
	public GameObject spirePool;
	public GameObject[] spires = new GameObject[30];
	public int curSpire;
	public float speedBooster;
	public Transform[] spireSpawns;
	
	// Use this for initialization
	void Start () {
		PopulateSpires ();
	}
	
	// Update is called once per frame
	void Update () {
		if ((gScript.flightDist >= 5500 && gScript.flightDist < 10500) || gScript.flightDist >= 16500) {

			speedBooster += Time.deltaTime * 0.01f;

			// With rate 1, booster 0 and momentum 10 the buffer gains about 0.25 per second, so a
			// spire is released roughly every 4 seconds.
			spawnBuffer += Time.deltaTime * 0.25f * (spawnRate + speedBooster) * Random.Range (0.8f, 1.2f) * (gScript.player.momentum * 0.1f);
			if (spawnBuffer > 1f) {
				ReleaseSpire ();
				spawnBuffer = 0f;
				curSpire ++;
				if (curSpire > 29) {
					curSpire = 0;
				}
			}
		} else {
			if (gScript.player.enabled == true) {
				speedBooster = 0f;
			}
		}
	}
	
	void PopulateSpires ()
	{
		for (int i = 0; i < 30; i++) {
			spires[i] = Instantiate (spireSpawns[Random.Range (0, spireSpawns.Length)], spirePool.transform.position, Quaternion.Euler (Random.Range(0, 30), Random.Range (0, 360), Random.Range (0, 30))).gameObject;
			spires [i].transform.parent = spirePool.transform;
			spires [i].transform.localPosition = Vector3.zero + new Vector3 (0, Random.Range (-4, -1), 0);
			spire spireScript = spires [i].GetComponent<spire> ();
			spireScript.player = gScript.player;
			spireScript.parent = spirePool.transform;
			spireScript.enabled = true;
		}
	}
	
	void ReleaseSpire ()
	{
		spires [curSpire].transform.parent = null;
		spires [curSpire].transform.position = new Vector3 (Random.Range (-1f, 1f), Random.Range (-5f, -1f), 100f);
	}
}
