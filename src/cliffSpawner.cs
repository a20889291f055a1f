/*
 * Builds a pool of 100 spires under spirePool at start, then, once the shared flight distance
 * reaches 10500, releases them one at a time on this spawner's side of the valley. A spawn
 * accumulator grows with time, a slowly rising speed bonus and player momentum; each time it
 * passes 1, ReleaseCliff drifts the shared cliffValley, clamps it to -3 to 3 and unparents the
 * next spire there. Released spires return to the pool through their own cliffBehaviour.
 */
using UnityEngine;

public class cliffSpawner : MonoBehaviour {

    public globalBehaviour gScript;
    private float spawnBuffer;
    public float spawnRate = 1;
    public Transform spireSpawn;
    public int curSpire;
    public GameObject[] spires = new GameObject[100];
    public int side;
    public GameObject spirePool;
    public float speedBooster;
	// Use this for initialization
	void Start () {
        PopulateCliffs();
	}
	
	// Update is called once per frame
	void Update () {
        if(gScript.flightDist >= 10500)
        {
            speedBooster += Time.deltaTime * 0.01f;
            // Example: spawnRate 1, speedBooster 0, momentum 10 and a random factor of 1 give 0.25
            // per second, so one spire every four seconds.
            spawnBuffer += Time.deltaTime * 0.25f * (spawnRate + speedBooster) * Random.Range(0.8f, 1.2f) * (gScript.player.momentum * 0.1f);
            if (spawnBuffer > 1)
            {
                ReleaseCliff();
                spawnBuffer = 0;
                curSpire++;
                // Wraps after 29, so releases cycle through slots 0 to 29.
                if(curSpire > 29)
                {
                    curSpire = 0;
                }
            }
        }
        else if (gScript.player.enabled)
        {
            speedBooster = 0;
        }
	}

    void PopulateCliffs()
    {
        for(int i = 0; i < 100; i++)
        {
            spires[i] = Instantiate(spireSpawn, spirePool.transform.position, Quaternion.Euler(Random.Range(0, 30), Random.Range(0, 360), Random.Range(0, 30))).gameObject;
            spires[i].transform.parent = spirePool.transform;
            spires[i].transform.localPosition = new Vector3(gScript.cliffValley + (Random.Range(8.2f, 8.8f) * side), -24f + ( gScript.flightDist * 0.0002f), transform.position.z);
            cliffBehaviour cScript = spires[i].GetComponent<cliffBehaviour>();
            cScript.player = gScript.player;
            cScript.parent = spirePool.transform;
            cScript.rise = -11f + ( gScript.flightDist * 0.00035f);
            cScript.enabled = true;
        }
    }

    void ReleaseCliff()
    {
        if (!gScript.player.inWarp)
        {
            gScript.cliffValley += Random.Range(-0.2f, 0.2f);
        }
        if (gScript.cliffValley > 3)
        {
            gScript.cliffValley = 3;
        }
        if(gScript.cliffValley < -3)
        {
            gScript.cliffValley = -3;
        }
        spires[curSpire].transform.parent = null;
        spires[curSpire].transform.localPosition = new Vector3(gScript.cliffValley + (Random.Range(8.2f, 8.8f) * side), -16f + (gScript.flightDist * 0.0002f) , transform.position.z);

    }
}
