using UnityEngine;

/// <summary>
/// Keeps a boost effect world-aligned; setting disable clears the player's closeCall flag and hides
/// the effect.
/// </summary>
public class boostFX : MonoBehaviour {

    public bool disable;
    public flyBehaviour player;
    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        transform.eulerAngles = Vector3.zero;
        if (disable)
        {
            player.closeCall = false;
            gameObject.SetActive(false);
        }
	}
}
