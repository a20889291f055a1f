/*
 * Runs a new-account form. Each frame, creation is allowed only when the error flag is false and
 * both name and password are non-empty, and the create button is tinted green or red to match.
 * When allowed, CreateUser passes the name and password to ES2.Save under keys built from the name
 * and under logged.txt keys. It then resets score fields on gScript, adds a high-score row, calls
 * dbScript.Create, opens the main menu and restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class createUser : MonoBehaviour {

	public mainMenu menuScript;
	public InputField userName;
	bool error;
	bool canCreate;
	public string curName;
	public string prevName;
	public InputField password;
	public string curPassword;
	public Text userError;
	public Image createButton;
	public InputField emailText;
	public InputField emailConfirm;
	public highscore hsTable;
	public globalBehaviour gScript;
	public HSController dbScript;
	public Highscore[] highscoreList;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		CheckUpdate ();
	}

	void CheckUpdate ()
	{
		if (error == true || password.text == string.Empty || userName.text == string.Empty) {
			canCreate = false;
		}
		if (error == false && password.text != string.Empty && userName.text != string.Empty) {
			canCreate = true;
		}

		if (canCreate == false) {
			createButton.color = new Color (0.8f, 0.5f, 0.5f, 0.6f);
		} else {
			createButton.color = new Color (0.5f, 0.8f, 0.5f, 0.6f);
		}
	}

	public void CreateUser () {
		
		if (canCreate == false)
			return;
		
		string pathBase = userName.text;
		// Keys are the name, then '.txt?tag=', then a field, e.g. 'bob.txt?tag=password'.
		string path = pathBase + ".txt?tag=";
		string pass = password.text;
		
		
		if (ES2.Exists ("logged.txt")) {
			ES2.Delete (pathBase + ".txt");
			ES2.Delete ("logged.txt");
		}
		
		
		ES2.Save (pathBase, path + "username");
		ES2.Save (pass, path + "password");
		
		ES2.Save (1, "logged.txt?tag=loggedIn");
		ES2.Save (pathBase, "logged.txt?tag=username");
		ES3.Save ("username", pathBase);
		ES2.Save (pass, "logged.txt?tag=password");

		gScript.userName = userName.text;
		gScript.score = 0;
		gScript.flightDist = 0;
		hsTable.AddNewScore ();
		dbScript.Create ();
		
		menuScript.OpenMain ();
		gScript.Restart ();
	}
}
