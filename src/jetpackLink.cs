using UnityEngine;

public class jetpackLink : MonoBehaviour
{
	public flyBehaviour flyMan;
	public jetpack thisPack, otherPack;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
