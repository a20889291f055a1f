using UnityEngine;

public class flyTrail : MonoBehaviour {

    /// <summary>
    /// Trail settings: width, length, and the number of points looped over each frame.
    /// </summary>
    public float width;
    public float length;
    public int pointCount = 5;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < pointCount; i++)
        {
            
        }
	}
}
