/*
 * Controls which main-menu panels are active: each Open method first calls CloseAll and then
 * enables one panel, while OpenMain re-enables every object in main. Login state is read from the
 * ES2 file "logged.txt" (tag loggedIn, where 1 means logged in). It sets the colors of the
 * new-user and log-in buttons and decides whether the log button opens the login panel or logs
 * out. Update keeps only the tutorial page at curTut visible, and TutNext and TutPrev move it.
 */
using UnityEngine;
using UnityEngine.UI;
using ES3Internal;

public class mainMenu : MonoBehaviour
{
    public GameObject[] main;
    public GameObject settings;
    public GameObject scoreTable;
    public highscore hsTable;
    public HSController dbScript;
    public globalBehaviour gScript;
    public GameObject tutorial;
    public GameObject[] tutPages;
    int curTut;
    public GameObject newUser;
    public Image newUserButton;
    public Text userText;
    public Image logInButton;
    public Text logInText;
    public GameObject userLogin;
    public bool mainOpen;
    public GameObject hud;
    public GameObject hider;
    public GameObject scoreDisplay;
    public GameObject virtualControls;
    // Start is called before the first frame update
    void Start()
    {
        Restart();
    }

    public void Restart()
    {
        OpenMain();
        // With no saved file the buttons take their logged-out colors. With one, the loggedIn tag
        // picks the color scheme and the stored username is loaded into the global script.
        if (ES2.Exists("logged.txt"))
        {
            int loggedIn = ES2.Load<int>("logged.txt?tag=loggedIn");
            if (loggedIn == 1)
            {
                newUserButton.color = new Color(.2f, .2f, .2f, .3f);
                logInButton.color = new Color(1f, .3f, .2f, 1);
                logInText.text = "Log Out";
            }
            else
            {
                newUserButton.color = new Color(1f, .8f, .25f, 1);
                logInButton.color = new Color(.3f, 1f, .8f, 1);
                logInText.text = "Log In";
            }

            gScript.userName = ES3.Load<string>("username");
        }
        else
        {
            newUserButton.color = new Color(1f, .8f, .25f, 1);
            logInButton.color = new Color(.3f, 1f, .8f, 1);
            logInText.text = "Log In";
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        for (int a = 0; a < tutPages.Length; a++)
        {
            if(a == curTut)
            {
                tutPages[a].SetActive(true);
            }
            else
            {
                tutPages[a].SetActive(false);
            }
        }
    }

    public void OpenMain()
    {
        CloseAll();
        mainOpen = true;
        ShowAll();
    }

    public void OpenSettings()
    {
        CloseAll();
        settings.SetActive(true);

        tutorial.SetActive(false);
        scoreTable.SetActive(false);
        newUser.SetActive(false);
        userLogin.SetActive(false);
    }


    public void OpenTutorial()
    {
        CloseAll();
        settings.SetActive(false);

        tutorial.SetActive(true);

        scoreTable.SetActive(false);
        newUser.SetActive(false);
        userLogin.SetActive(false);
    }

    public void OpenHighscore()
    {
        CloseAll();
        settings.SetActive(false);

        tutorial.SetActive(false);

        scoreTable.SetActive(true);

        newUser.SetActive(false);
        userLogin.SetActive(false);
    }

    public void CreateNewUser()
    {
        // Creating a user is refused while logged in. With no saved file, or a loggedIn value
        // other than 1, the new-user panel opens.
        if (ES2.Exists("logged.txt"))
        {
            int loggedIn = ES2.Load<int>("logged.txt?tag=loggedIn");

            if(loggedIn == 1)
            {
                return;
            }
        }

        CloseAll();
        settings.SetActive(false);

        tutorial.SetActive(false);

        scoreTable.SetActive(false);

        newUser.SetActive(true);
        userLogin.SetActive(false);
    }

    public void OpenLogin()
    {
        CloseAll();
        settings.SetActive(false);

        tutorial.SetActive(false);

        scoreTable.SetActive(false);
        newUser.SetActive(false);

        userLogin.SetActive(true);
    }

    public void TutNext()
    {
        curTut++;
        // Stepping past the last page wraps curTut to 0 and returns to the main menu; with three
        // pages, the third Next from the start goes back to the menu.
        if(curTut == tutPages.Length)
        {
            curTut = 0;
            OpenMain();
        }
    }

    /// <summary>
    /// With _exclude set to true, any object in main tagged "Hider" stays active. Every other
    /// panel, the score display and the virtual controls are always turned off.
    /// </summary>
    public void CloseAll(bool _exclude = false)
    {
        mainOpen = false;

        for (int x = 0; x < main.Length; x++)
        {
            if (!_exclude || (_exclude && main[x].transform.tag != "Hider"))
            {
                main[x].SetActive(false);
            }
        }

        settings.SetActive(false);

        tutorial.SetActive(false);

        scoreTable.SetActive(false);

        newUser.SetActive(false);

        userLogin.SetActive(false);

        scoreDisplay.SetActive(false);
        virtualControls.SetActive(false);
    }

    public void ShowAll()
    {
        for (int x = 0; x < main.Length; x++)
        {
            main[x].SetActive(true);
        }
    }

    public void TutPrev()
    {
        if(curTut > 0)
        {
            curTut--;
        }
    }

    public void Log()
    {
        if (ES2.Exists("logged.txt"))
        {
            int loggedIn = ES2.Load<int>("logged.txt?tag=loggedIn");
            // A loggedIn value of 0 or a missing file opens the login panel; any other value hides
            // the play button and logs out.
            if(loggedIn == 0)
            {
                LogIn();
            }
            else
            {
                dbScript.playButton.SetActive(false);
                LogOut();
            }
        }
        else
        {
            LogIn();
        }
    }

    public void LogIn()
    {
        OpenLogin();
    }

        public void LogOut()
    {
        // Logging out only rewrites the loggedIn tag to 0 and leaves the stored username in place;
        // the global script's Restart is then called.
        ES2.Save<int>(0, "logged.txt?tag=loggedIn");
        gScript.message.Broadcast(new Color(1f, .6f, .5f, 1), "Logged Out!");
        gScript.Restart();
    }

    public void StartGame()
    {
        // Starting a game closes every panel, Hider-tagged ones included, hides the hider object
        // and shows the HUD.
        CloseAll();
        hider.gameObject.SetActive(false);
        hud.SetActive(true);
    }


}
