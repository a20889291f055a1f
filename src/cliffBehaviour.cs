/*
 * Eases a cliff spire toward its rise height and slides it toward the camera at a speed scaled by
 * player momentum, then returns it to its pool parent once it passes z -10.
 */
using UnityEngine;

public class cliffBehaviour : MonoBehaviour {
    public float rise;
    public flyBehaviour player;
    public Transform parent;
	// Use this for initialization
	void Start () {
        transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);
	}
	
	// Update is called once per frame
	void Update () {
        // Caps rise at -0.6, so a spire never settles higher than that.
        if(rise > -0.6)
        {
            rise = -0.6f;
        }

        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, rise, transform.position.z), Time.deltaTime);
        transform.position -= new Vector3(0, 0, 7.5f * player.momentum) * Time.deltaTime;

        if(transform.position.z < -10)
        {
            transform.parent = parent;
            transform.localPosition = Vector3.zero;
        }
	}
}
