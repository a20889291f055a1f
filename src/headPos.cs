using UnityEngine;
[ExecuteInEditMode]
public class headPos : MonoBehaviour {
    public Transform target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Follows the target at 2 units below and 1 ahead, in edit mode too.
        transform.position = target.position + new Vector3(0, -2, 1);
	}
}
