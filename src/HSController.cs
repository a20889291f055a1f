/*
 * Connects the game to a web backend by building GET query strings and running each one as a
 * coroutine, with the load icon shown while the request waits. Leaderboard rows are parsed from a
 * hyphen-separated reply into the scores array, and then gScript.hsTable is told to refresh. A
 * score post reads the username and id that a successful login saved, and it keeps retrying until
 * the reply passes the success check. Account creation sends an MD5 hash of the credentials. Only
 * when that request has no transport error does it chain into the verification-email request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

/// <summary>
/// ExecuteInEditMode lets Update run in the editor too, so setting a trigger flag in the inspector
/// starts a real request.
/// </summary>
[ExecuteInEditMode]
public class HSController : MonoBehaviour
{
	/// <summary>
	/// One-shot trigger: Update starts GetHS on the next frame and clears the flag at once.
	/// LoadLeaderboard sets it.
	/// </summary>
	public bool connect;
	public string host, database, user, password;
	MD5 _mdfHash;
	public int id;
	public string curUser, email, pass;
	public int score;
	public float distance;
	public int maxCombo;
	public globalBehaviour gScript;
	public mainMenu menuScript;
	public login loginScript;
	public createUser createScript;
	public Highscore curScore;
	public Highscore[] scores;
	/// <summary>
	/// One-shot trigger, like connect, but for PostHS.
	/// </summary>
	public bool testPost;
	public GameObject verification, playButton;

	private string leaderboardUrl = "http://www.game-server.example/api/PHP/loadLeaderboard.php";
	private string loginUrl = "http://www.game-server.example/api/PHP/login.php?username=";
	private string createUrl = "http://www.game-server.example/api/PHP/create.php";
	public string emailUrl = "http://www.game-server.example/api/PHP/sendRegistry.php";
	private string scoreUrl = "http://www.game-server.example/api/PHP/postHS.php";

	public bool pooling = true;

	void Start()
	{
		// Copies the run's stats once, so later changes in gScript are not picked up here. The
		// flight distance is truncated, so 12.9 becomes 12.
		id = gScript.id;
		curUser = gScript.userName;
		score = gScript.score;
		distance = (int)gScript.flightDist;
		maxCombo = gScript.maxCombo;
	}

	void Update()
	{
		if (testPost)
		{
			StartCoroutine(PostHS());
			testPost = false;
		}
		if (connect)
		{
			StartCoroutine(GetHS());
			connect = false;
		}
	}

	public void PostScore()
	{
		// Posting needs the save file and a loggedIn tag of 1, as GetUser writes them; otherwise
		// the run ends without posting. Time scale is reset because it persists across scene loads
		// and Bounce lowers it.
		if (ES2.Exists("logged.txt"))
		{
			if (ES2.Load<int>("logged.txt?tag=loggedIn") == 1)
			{
				StartCoroutine(PostHS());
			}
			else
			{
				Time.timeScale = 1;
				SceneManager.LoadScene(0);
			}
		}
		else
		{
			Time.timeScale = 1;
			SceneManager.LoadScene(0);
		}
	}

	public void LoadLeaderboard()
	{
		connect = true;
	}

	public IEnumerator GetHS()
	{
		Debug.Log(leaderboardUrl);
		WWW www = new WWW(leaderboardUrl);
		loadIcon.main.Show();
		yield return www;
		loadIcon.main.Hide();

		List<Highscore> highscoreList = new List<Highscore>();
		Debug.Log(www.text);
		// A name may hold hyphens, so each row is matched whole: id, name, score, distance, combo.
		List<string> data = new List<string>();
		// For "3-a-b-10-200-4-7-x-5-6-1" the lazy name grows to "a-b", because a row may only end
		// where the lookahead sees another -digits- id or the end. That gives the rows (3, a-b,
		// 10, 200, 4) and (7, x, 5, 6, 1).
		foreach (Match row in Regex.Matches(www.text, @"(\d+)-(.*?)-(\d+)-(\d+)-(\d+)(?=-\d+-|$)"))
			for (int g = 1; g <= 5; g++) data.Add(row.Groups[g].Value);
		// Each match adds exactly five fields, so this is the row count.
		int tagCount = data.Count / 5;
		int slot = 0;

		for (int i = 0; i < tagCount; i++)
		{
			Debug.Log("ID-" + data[slot]);

			Highscore hs = new Highscore();
			hs.id = int.Parse(data[slot]);
			id = int.Parse(data[slot]);
			hs.userName = data[slot + 1];
			hs.score = int.Parse(data[slot + 2]);
			hs.dist = int.Parse(data[slot + 3]);
			hs.combo = int.Parse(data[slot + 4]);

			slot += 5;
			highscoreList.Add(hs);
		}

		// The array is replaced whole before the table is told to refresh.
		scores = highscoreList.ToArray();
		gScript.hsTable.DownloadScore();
		connect = false;
	}

	IEnumerator PostHS()
	{
		// Username and id come from the ES3 keys that GetUser saved, not from this object's
		// fields.
		string score_url = scoreUrl + "?score=" + gScript.score + "&distance=" + (int)gScript.flightDist + "&combo=" + gScript.maxCombo + "&username=" + System.Uri.EscapeDataString(ES3.Load<string>("username")) + "&id=" + ES3.Load<int>("id");
		Debug.Log(score_url);
		// Post the URL to the site and create a download object to get the result.
		WWW www = new WWW(score_url);
		loadIcon.main.Show();
		yield return www;
		loadIcon.main.Hide();
		Debug.Log(www.text);
		// Both checks are case-sensitive substring tests on the reply body.
		if (www.text.Contains("Success") && !www.text.Contains("error"))
		{
			Time.timeScale = 1;
			SceneManager.LoadScene(0);
		}
		else
		{
			// Time is slowed on the score panel, so the next try waits a second of real time.
			yield return new WaitForSecondsRealtime(1f);
			// The retry is a fresh coroutine, and this one ends after starting it, so attempts go
			// on until a reply passes the check.
			StartCoroutine(PostHS());
		}
	}

	public void Login()
	{
		StartCoroutine(GetUser());
	}

	public IEnumerator GetUser()
	{
		string login_url = loginUrl + System.Uri.EscapeDataString(loginScript.user.text);
		Debug.Log(login_url);
		WWW www = new WWW(login_url);
		loadIcon.main.Show();
		yield return www;
		loadIcon.main.Hide();

		//check for no user
		if (("" + www.text) == string.Empty)
		{
			// An empty reply body is taken to mean the username is unknown.
			gScript.message.Broadcast(new Color(.85f, .6f, .5f, 1), "Incorrect Username!");
			yield break;
		}

		// The reply is tab-separated. Field 1 is compared with the typed password, and field 2 is
		// parsed as the account id.
		string[] data = www.text.Split("\t"[0]);
		if (data[1] == loginScript.pass.text)
		{
			// Login state goes to both save systems: PostScore checks the ES2 loggedIn tag, while
			// PostHS reads the ES3 username and id.
			ES2.Save(int.Parse(data[2]), "logged.txt?tag=id");
			ES2.Save(1, "logged.txt?tag=loggedIn");
			ES3.Save("username", loginScript.user.text);
			ES2.Save(loginScript.user.text, "logged.txt?tag=username");
			ES3.Save("id", int.Parse(data[2]));
			Debug.Log("Logged In");
			gScript.mainMenu.GetComponent<mainMenu>().OpenMain();
			gScript.message.Broadcast(new Color(.4f, .85f, .5f, 1), "Logged In!");
			gScript.Restart();
		}
		else
		{
			gScript.message.Broadcast(new Color(.85f, .6f, .5f, 1), "Incorrect Password!");
		}
	}

	public IEnumerator CreateUser()
	{
		if (createScript.emailText.text != createScript.emailConfirm.text)
		{
			gScript.message.Broadcast(new Color(.85f, .3f, .25f, 1), "Emails Do Not match!");
			yield break;
		}
		string _user = createScript.userName.text;
		string _password = createScript.password.text;
		string _email = createScript.emailText.text;
		// The hash covers the username, the password and the fixed key string joined without
		// separators, and it is sent as the sy parameter.
		string hash = Md5Sum(_user + _password + "YOUR_SIGNING_KEY");
		string create_url = createUrl + "?user=" + System.Uri.EscapeDataString(_user) + "&email=" + System.Uri.EscapeDataString(_email) + "&pass=" + System.Uri.EscapeDataString(_password) + "&sy=" + hash;
		// The logged URL leaves out the password and the hash.
		Debug.Log(createUrl + "?user=" + _user + "&email=" + _email);
		loadIcon.main.Show();
		WWW www = new WWW(create_url);
		yield return www;
		loadIcon.main.Hide();
		Debug.Log(www.text);

		// Only transport errors are checked; the reply text does not decide whether the
		// verification request follows.
		if (www.error == null) StartCoroutine(SendVerification(_email, _user));
	}

	public void Create()
	{
		StartCoroutine(CreateUser());
	}

	public IEnumerator SendVerification(string _email, string _username)
	{
		loadIcon.main.Show();
		string hash = Md5Sum(_username + "YOUR_SIGNING_KEY");
		// The link is escaped as a whole, so its own query string stays inside the link parameter.
		string link = "http://www.game-server.example/api/PHP/registerUser.php?user=" + System.Uri.EscapeDataString(_username);
		string email_url = emailUrl + "?ekwir=" + hash + "&link=" + System.Uri.EscapeDataString(link) + "&email=" + System.Uri.EscapeDataString(_email);
		Debug.Log(email_url);
		WWW www = new WWW(email_url);
		yield return www;
		loadIcon.main.Hide();
		Debug.Log(www.text);
		// On error the load icon is hidden, but no message is shown.
		if (www.error == null)
		{
			gScript.message.Broadcast(new Color(.4f, .85f, .5f, 1), "Verification Email Sent!");
			verification.SetActive(true);
		}
	}

	/// <summary>
	/// Hashes the UTF-8 bytes of the input with MD5 and returns lowercase hex. Each byte becomes
	/// two digits: 10 gives "a", padded to "0a". The 16-byte digest therefore always yields 32
	/// characters, and the final pad changes nothing.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// Fills the existing curScore object and truncates the distance to a whole number.
	/// </summary>
	public void SetScore(int _id, int _score, float _distance, int _combo)
	{
		curScore.id = _id;
		curScore.score = _score;
		curScore.dist = (int)_distance;
		curScore.combo = _combo;
	}

	public void CloseVerification()
	{
		verification.SetActive(false);
	}
}
