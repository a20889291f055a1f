/*
 * When enabled, fills the user field from logged.txt's username key if that file exists;
 * CheckLogin does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class login : MonoBehaviour {

	public InputField user;
	public InputField pass;
	public globalBehaviour gScript;

	void OnEnable ()
	{
		if (ES2.Exists("logged.txt")) {
			string username = ES2.Load<string>("logged.txt?tag=username");
			user.text = username;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void CheckLogin (int id, string user) {

	}
}
