using UnityEngine;

public class spire : MonoBehaviour {

	public flyBehaviour player;
	public Transform parent;

	// Use this for initialization
	void Start () {
	
	}

	void Enable ()
	{
		transform.parent = null;
	}

	// Update is called once per frame
	void Update () {
		transform.position -= new Vector3 (0f, 0f, 7.5f * player.momentum) * Time.deltaTime;
		if (transform.position.z < -10) {
			transform.parent = parent;
			transform.localPosition = Vector3.zero;
		}
	}
}
