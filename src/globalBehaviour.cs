/*
 * Runs a round: it advances flight distance and the HUD, and a spawn accumulator whose integer
 * part picks which pooled jump orb to release next. Each change of that integer makes ReleaseOrb
 * place the orb 35 units ahead, at a position that random-walks sideways and in height around
 * cliffValley, which cliffSpawner also drifts. Warp rings and small obstacles are instantiated
 * from their own accumulators. Login state comes from ES2/ES3 saves, and FinishGame hands the
 * result to the highscore table before reloading the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class globalBehaviour : MonoBehaviour
{

    private float prevSpawnBuffer;
    public float spawnBuffer = 0.9f;
    public float wSpawnBuffer;
    public float cSpawnBuffer;
    public float oSpawnBuffer;
    public GameObject wSpawn;
    public float cliffValley;
    public GameObject cliffSpawn;
    public GameObject obstacleSpawn;
    public flyBehaviour player;
    public Text flyText;
    public float flightDist;
    public Transform jumpOrb;
    public Transform orbPool_root;
    public Transform[] orbPool;
    public int curOrb;
    public int prevOrb;
    public float orbCur;
    public int spawnDir;
    private float swapBuffer;
    public float orbHeight;
    public ParticleSystem parts;
    public GameObject mainMenu;
    public GameObject hud;
    public bool gameStarted;
    public AudioSource aud;
    public int id;
    public string userName;
    public int score;
    public Text scoreText;
    public int combo;
    public GameObject comboUI;
    public Text comboText;
    public int maxCombo;
    public highscore hsTable;
    public Text userText;
    public GameObject userDisplay;
    public float sensitivity = 1f;
    public GameObject scoreDisplay;
    public Text sDisplay;
    public Text distDisplay;
    public Text comboDisplay;
    public Text momentumText;
    public bool userLoaded;
    public bool gameOver;
    public bool slowTime;
    public message message;
    public mainMenu menuScript;
    public FxPro globalFX;
    public slingShooter padScript;
    public GameObject startTwinkle;
    public Vector3 firstPos;
    public bool initTut;
    public GameObject mainTut;
    public GameObject gameTut;
    private bool recenter;
    private float recenterBuffer;
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so this yields -2 to 1; only 1 gives a
        // rightward start, so leftward is three times as likely.
        spawnDir = Random.Range(-2, 2);
        if (spawnDir > 0)
        {
            spawnDir = 1;
        }
        else
        {
            spawnDir = -1;
        }
        Application.targetFrameRate = 30;
        Shader.SetGlobalFloat("_flySpeed", 0);
        gameStarted = false;
        sensitivity = settings.sFloat;
        PopulateOrbs();
        PopulateCliffs();
        // The first orb's spot is fixed here and marked by startTwinkle; ReleaseOrb uses firstPos
        // for the first release and then zeroes it.
        orbCur = Random.Range(-1.45f, 1.45f);
        orbHeight = Random.Range(1.5f, 2.5f);
        firstPos = new Vector3(orbCur, orbHeight, -4.5f);
        startTwinkle.transform.position = firstPos;
        // The loggedIn flag only toggles the user display; id and username load from the same file
        // either way.
        if (ES2.Exists("logged.txt"))
        {
            if (ES2.Load<int>("logged.txt?tag=loggedIn") == 0)
            {
                userDisplay.SetActive(false);
            }
            else
            {
                userDisplay.SetActive(true);
            }
            string path = "logged.txt?tag=";
            id = ES2.Load<int>(path + "id");
            userName = ES2.Load<string>(path + "username");
        }
        else
        {
            userDisplay.SetActive(false);
        }
    }

    /// <summary>
    /// Returns to the pre-game state without reloading the scene: shader speed, spawn accumulator
    /// and flags reset, the player is disabled and the main menu's own Restart runs.
    /// </summary>
    public void Restart()
    {

        Shader.SetGlobalFloat("_flySpeed", 0);
        spawnBuffer = 0.9f;
        gameStarted = false;
        player.enabled = false;
        hud.SetActive(false);
        gameOver = false;
        if (ES2.Exists("logged.txt"))
        {
            if (ES2.Load<int>("logged.txt?tag=loggedIn") == 0)
            {
                userDisplay.SetActive(false);
            }
            else
            {
                userDisplay.SetActive(true);
            }
        }
        else
        {
            userDisplay.SetActive(false);
        }
        mainMenu.GetComponent<mainMenu>().Restart();
    }

    void Awake()
    {
        score = 0;
        combo = 0;
        maxCombo = 0;
    }

    void Update()
    {
        sensitivity = settings.sFloat;
        Shader.SetGlobalFloat("_colorIntensity", settings.cInt);
        globalFX.FogTint = Shader.GetGlobalColor("_globalColor");
        // Lowers Time.timeScale a little every frame while slowTime is set; FinishGame restores it
        // to 1.
        if (slowTime)
        {
            Time.timeScale -= Time.deltaTime;
        }
        // Particle opacity and count follow momentum: momentum 5 gives alpha 0.5 and at most 500
        // particles.
        var main = parts.main;
        main.startColor = new Color(1, 1, 1, player.momentum * 0.1f);
        main.maxParticles = Mathf.RoundToInt(player.momentum * 100);
        if (ES2.Exists("logged.txt"))
        {

            userText.text = ES3.Load<string>("username");
        }
        hsTable.userName = userName;
        hsTable.curScore = score;
        hsTable.curDist = (int)flightDist;


        // After game over the animator is stopped and this object looks at a point below the
        // player, lowered further as the player's z grows; a camera pitch above 180 degrees is
        // reset to 0.
        if (gameOver)
        {
            GetComponent<Animator>().enabled = false;
            Vector3 lookDir = player.transform.position - new Vector3(0, 3.5f + (player.transform.position.z * 0.45f), 0);

            this.transform.LookAt(lookDir);
            if (Camera.main.transform.eulerAngles.x > 180)
            {
                Camera.main.transform.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z);
            }
        }
        if (gameStarted)
        {
            if (!player.enabled)
            {
                startTwinkle.SetActive(true);
            }


            if (combo > maxCombo)
            {
                maxCombo = combo;
            }


            if (player.enabled)
            {
                // Adds about one unit per second plus a momentum-squared term per frame; at
                // momentum 10 that term is 0.125 each frame, so orbs come far faster at high
                // momentum.
                spawnBuffer += Time.deltaTime * 1 * Random.Range(0.9f, 1.1f) + ((player.momentum * player.momentum) * 0.00125f);
            }
            if (player.enabled && !gameOver)
            {
                // The momentum part is added per frame, not per second: momentum 4 adds 2 each
                // frame.
                flightDist += 0.05f * Time.deltaTime + 0.5f * player.momentum;

            }
            flyText.text = Mathf.Round(flightDist).ToString();
            scoreText.text = score.ToString();

            if (combo <= 1)
            {
                comboUI.SetActive(false);
            }
            else
            {
                comboUI.SetActive(true);
            }
            comboText.text = "x" + combo.ToString();
            // Wrapping above 19 keeps the index at 0 to 19, so this path releases only the first
            // 20 of the 40 pooled orbs.
            if (spawnBuffer > 19f)
            {
                spawnBuffer = 0f;
            }

            curOrb = (int)spawnBuffer;
            // An orb is released only when the integer part changes, so a frame that jumps several
            // units still releases one orb.
            if (curOrb != prevOrb)
            {
                ReleaseOrb(curOrb);
                prevOrb = curOrb;
            }

            if (player.terminalDive && !player.inWarp)
            {
                // Rings spawn only in a terminal dive outside a warp; the threshold is re-rolled
                // each frame from 10 to 15, since the integer range excludes 16.
                wSpawnBuffer += Time.deltaTime * Random.Range(0.6f, 1.2f);
                if (wSpawnBuffer > Random.Range(10, 16))
                {
                    Transform warpRingT = Instantiate(wSpawn, new Vector3(Random.Range(-0.85f, 0.85f), Random.Range(0.2f, 2.5f), 50), Quaternion.identity).transform;
                    warpRing wScript = warpRingT.GetComponent<warpRing>();
                    wScript.player = player;
                    wSpawnBuffer = 0;
                }

            }
            if (flightDist > 16000)
            {
                // At momentum 8 and a random factor of 1 this gains 2 per second, so an obstacle
                // appears about every 1.5 seconds, 100 units ahead at y -16 with a random rise.
                oSpawnBuffer += Time.deltaTime * 0.25f * player.momentum * Random.Range(0.5f, 1.5f);
                if (oSpawnBuffer > 3f)
                {
                    Transform obstacle = Instantiate(obstacleSpawn, new Vector3(Random.Range(-3f, 3f), -16, 100), Quaternion.identity).transform;
                    smallObstacle oScript = obstacle.GetComponent<smallObstacle>();
                    oScript.player = player;
                    oScript.rise = Random.Range(0.5f, 4);
                    oSpawnBuffer = 0;
                }
            }

            momentumText.text = "SDiff: " + (spawnBuffer - prevSpawnBuffer).ToString();
            prevSpawnBuffer = spawnBuffer;
        }
    }
    /// <summary>
    /// Does nothing while the in-game tutorial is open; otherwise starts the camera tween, pad hold
    /// and music, and opens the game tutorial when the saved init value is 1.
    /// </summary>
    public void StartGame()
    {
        if (initTut)
        {
            return;
        }
        Debug.Log("Start Game");
        player.gScript.message.Broadcast(new Color(0.5f, 1f, 0.6f, 0.6f), "Get Ready!");
        Camera.main.transform.parent.GetComponent<Animator>().Play("tween");
        gameStarted = true;
        padScript.hold = true;
        menuScript.StartGame();
        aud.Play();
        if(ES3.KeyExists("init"))
        {
            int ini = ES3.Load<int>("init");
            Debug.Log(ES3.Load<int>("init"));
            if (ini == 1)
            {
                gameTut.SetActive(true);
                initTut = true;

            }
        }
    }
    /// <summary>
    /// Deletes the init key that StartGame checks, then re-enables the main tutorial and returns to
    /// the main menu.
    /// </summary>
    public void ResetTut()
    {
        ES3.DeleteKey("init");
        mainTut.SetActive(true);
        mainTut.GetComponent<tutorialBehaviour>().enabled = true;
        menuScript.OpenMain();
    }

    public void ShowScore()
    {
        sDisplay.text = score.ToString();
        distDisplay.text = Mathf.RoundToInt(flightDist).ToString();
        comboDisplay.text = maxCombo.ToString();
        scoreDisplay.SetActive(true);
    }

    /// <summary>
    /// Restores normal time, pushes the round into the highscore controller via AddNewScore, clears
    /// the counters and reloads the active scene.
    /// </summary>
    public void FinishGame()
    {
        Time.timeScale = 1;
        hsTable.userName = userName;
        hsTable.curScore = score;
        hsTable.curDist = (int)flightDist;
        hsTable.AddNewScore();
        Debug.Log("Highscore Added" + userName + "/" + score + "/" + flightDist);
        score = 0;
        flightDist = 0;
        maxCombo = 0;

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void UpdateUser(string name)
    {
        userName = name;
    }

    /// <summary>
    /// Outside a warp the sideways offset steps along spawnDir by 0.01 to 0.2 and height wanders by
    /// up to 0.55; in a warp orbs line up on the player's position and cliffValley follows the
    /// player's x.
    /// </summary>
    public void ReleaseOrb(int orb)
    {
        if (!player.inWarp)
        {


            if (!recenter)
            {
                // swapBuffer sums frame times across releases and is held at 1 once past it, so
                // after that every release has a 20% chance to reverse spawnDir.
                swapBuffer += Time.deltaTime;
                if (swapBuffer > 1)
                {
                    if (Random.Range(0f, 100f) > 80f)
                    {
                        spawnDir *= -1;
                    }
                    swapBuffer = 1;
                }
                orbCur += Random.Range(0.01f, 0.2f) * spawnDir;
                orbHeight += Random.Range(-0.55f, 0.55f);
            }
            else
            {
                orbCur = Mathf.Lerp(orbCur, 0f, Time.deltaTime);
                orbHeight += Random.Range(-0.55f, 0.55f);
                if (orbCur < -0.01f || orbCur > 0.01)
                {
                    recenter = false;
                }
            }
        }
        else
        {
            cliffValley = player.transform.position.x;
            orbCur = 0;
            orbHeight = player.transform.position.y;
        }



        // Clamps the offset to ±1.45 around cliffValley and, below, height to 0.75–2; orbCur 1.5
        // becomes 1.45.
        if (orbCur >= 1.45f)
        {
            orbCur = 1.45f;
        }
        if (orbCur <= -1.45f)
        {
            orbCur = -1.45f;
        }

        // Counts consecutive releases with the offset at or beyond ±1.2; after more than two in a
        // row, spawnDir flips on each further such release.
        if (orbCur >= 1.2f)
        {
            recenterBuffer++;
        }
        if (orbCur <= -1.2f)
        {
            recenterBuffer++;
        }
        if (orbCur > -1.2f && orbCur < 1.2f)
        {
            recenterBuffer = 0;
        }
        if (recenterBuffer > 2f)
        {
            spawnDir *= -1;
        }

        if (orbHeight > 2)
        {
            orbHeight = 2;
        }
        if (orbHeight < 0.75f)
        {
            orbHeight = 0.75f;
        }
        // The first release uses the start position shown by startTwinkle; zeroing firstPos sends
        // later releases through the random walk.
        if (firstPos != Vector3.zero)
        {
            orbPool[orb].position = new Vector3(firstPos.x, firstPos.y, 35);
            firstPos = Vector3.zero;
        }
        else
        {
            orbPool[orb].transform.position = new Vector3(cliffValley + orbCur, orbHeight, 35);
        }
        jumpNode jScript = orbPool[orb].GetComponent<jumpNode>();
        jScript.stop = false;
        orbPool[orb].parent = null;
    }

    /// <summary>
    /// Creates 40 orbs at the local origin of orbPool_root and wires each jumpNode to this script
    /// and the player; the world position set before parenting is overwritten by the zero local
    /// position.
    /// </summary>
    public void PopulateOrbs()
    {
        orbPool = new Transform[40];
        for (int i = 0; i < 40; i++)
        {
            Transform orb = Instantiate(jumpOrb, Vector3.zero, Quaternion.identity);
            orb.transform.position = new Vector3(orbCur, player.transform.position.y - 1, 35);
            orb.parent = orbPool_root;
            orb.localPosition = Vector3.zero;
            orbPool[i] = orb;
            jumpNode jScript = orb.GetComponent<jumpNode>();
            jScript.posOrigin = orb.transform.localPosition;
            jScript.target = player.transform;
            jScript.gScript = this;
            jScript.player = player;
            spawnBuffer = 0;
        }
    }
    public void PopulateCliffs()
    {

    }
}
