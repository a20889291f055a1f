using UnityEngine;

public class cloud_spawn : MonoBehaviour {

    /// <summary>
    /// Keeps the global script and a flight direction set in the inspector.
    /// </summary>
    public globalBehaviour globalScript;
    public int flyDir;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    }
}
