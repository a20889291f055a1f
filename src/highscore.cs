/*
 * Highscore is a plain record; the highscore behaviour copies HSController's scores into an array,
 * sorts it descending by the selected display type and spawns one scoreSlot tab per entry under
 * contentRoot. ToScore, ToDistance and ToCombo switch the sort key and rebuild; ToScore asks the
 * controller to load the leaderboard before rebuilding, the other two after, so they build from
 * the scores the controller already holds. Rows matching the current user fill the personal panel
 * and raise best values kept in a local ES2 save, and AddNewScore hands the round to the
 * controller's curScore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


[Serializable]
public struct Highscore
{
    public int id;
    public string userName;
    public int score;
    public int dist;
    public int combo;

    public Highscore(int _id, string _userName, int _score, int _dist, int _combo)
    {
        id = _id;
        userName = _userName;
        score = _score;
        dist = _dist;
        combo = _combo;
    }
}

public class highscore : MonoBehaviour
{

    public scoreSlot.DisplayType displayType;
    public globalBehaviour gScript;
    public string userName;
    public int curScore;
    public int curDist;
    public int maxCombo;

    public Text scoreText;
    public Text distText;
    public Text comboText;
    public Text rankText;
    private bool checkPersonal = true;
    public Highscore[] highscoreList;

    public Transform contentRoot;
    public Transform scoreTab;
    public List<Transform> tabs;

    public GameObject hsRoot;
    public HSController hsController;
    private bool initialize;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Builds the initial view in Awake, so hsRoot, hsController and tabs must already be assigned.
    /// </summary>
    void Awake()
    {
        ToScore();
    }

    // Update is called once per frame
    void Update()
    {
        // Landscape screens show the leaderboard at half scale.
        if (Screen.width > Screen.height)
        {
            hsRoot.transform.localScale = Vector3.one * 0.5f;
        }
        else
        {
            hsRoot.transform.localScale = Vector3.one;
        }
        if (checkPersonal && gScript.userLoaded)
        {

            checkPersonal = false;
        }

        // Copies the live round values from globalBehaviour every frame.
        curDist = (int)gScript.flightDist;
        curScore = gScript.score;
        userName = gScript.userName;
        maxCombo = gScript.maxCombo;
    }
    /// <summary>
    /// Re-reads the round values so they match the moment of the call, then writes them into the
    /// controller's current score record.
    /// </summary>
    public void AddNewScore()
    {
        curDist = (int)gScript.flightDist;
        curScore = gScript.score;
        userName = gScript.userName;
        maxCombo = gScript.maxCombo;
        hsController.curScore.userName = userName;
        hsController.curScore.score = curScore;
        hsController.curScore.dist = curDist;
        hsController.curScore.combo = maxCombo;
    }
    public void DownloadScore()
    {
        // If the panel is hidden, ToScore shows it, switches to Score order and rebuilds; this
        // call then rebuilds again in Score order.
        if (!hsRoot.activeSelf)
        {
            ToScore();

        }
        if (tabs.Count > 0)
        {
            for (int i = 0; i < tabs.Count; i++)
            {
                Destroy(tabs[i].gameObject);
            }
        }
        tabs.Clear();
        Debug.Log("Populating Database");

        highscoreList = new Highscore[hsController.scores.Length];
        for (int i = 0; i < hsController.scores.Length; i++)
        {
            string userName = hsController.scores[i].userName;
            // Every entry takes the controller's single id rather than one per score.
            int id = hsController.id;
            int score = hsController.scores[i].score;
            int dist = hsController.scores[i].dist;
            int combo = hsController.scores[i].combo;

            highscoreList[i] = new Highscore(id, userName, score, dist, combo);

        }

        // Each comparator compares y to x, so the largest value comes first; Array.Sort is not
        // stable, so tied rows may appear in any order.
        if (displayType == scoreSlot.DisplayType.Score)
        {
            Array.Sort<Highscore>(highscoreList,
                delegate (Highscore x, Highscore y)
                {
                    return y.score.CompareTo(x.score);
                });
        }
        if (displayType == scoreSlot.DisplayType.Distance)
        {
            Array.Sort<Highscore>(highscoreList,
                delegate (Highscore x, Highscore y)
                {
                    return y.dist.CompareTo(x.dist);
                });
        }
        if (displayType == scoreSlot.DisplayType.Combo)
        {
            Array.Sort<Highscore>(highscoreList,
                delegate (Highscore x, Highscore y)
                {
                    return y.combo.CompareTo(x.combo);
                });
        }
        for (int i = 0; i < highscoreList.Length; i++)
        {
            Transform newTab = Instantiate(scoreTab, Vector3.zero, Quaternion.identity);
            newTab.SetParent(contentRoot, false);
            tabs.Add(newTab);
            scoreSlot tabScript = newTab.GetComponent<scoreSlot>();
            // Tabs stack 75 units apart downward: index 3 sits at y -225.
            tabScript.transform.localPosition = new Vector3(0, i * -75, 0);
            tabScript.displayType = displayType;
            tabScript.username = highscoreList[i].userName;
            tabScript.score = highscoreList[i].score.ToString();
            tabScript.dist = highscoreList[i].dist.ToString();
            tabScript.maxCombo = highscoreList[i].combo.ToString();
            // The top three rows get their own background colours; other rows keep the colour the
            // tab already has.
            if (i == 0)
            {
                tabScript.color = new Color(0.9f, 0.8f, 0.5f, 1);
            }
            if (i == 1)
            {
                tabScript.color = new Color(0.75f, 0.75f, 0.75f, 1);
            }
            if (i == 2)
            {
                tabScript.color = new Color(0.4f, 0.3f, 0.2f, 1);
            }
            // For a row whose name matches the current user, the saved username is written, each
            // saved best is raised only if this row beats it, and the personal panel shows its
            // 1-based rank; if several rows match, the last one sets the panel.
            if (highscoreList[i].userName == gScript.userName)
            {
                ES2.Save(highscoreList[i].userName, "highscore.txt?tag=username");
                if (ES2.Load<int>("highscore.txt?tag=score") < highscoreList[i].score)
                {
                    ES2.Save(highscoreList[i].score, "highscore.txt?tag=score");
                }
                if (ES2.Load<int>("highscore.txt?tag=distance") < highscoreList[i].dist)
                {
                    ES2.Save(highscoreList[i].dist, "highscore.txt?tag=distance");
                }

                if (ES2.Load<int>("highscore.txt?tag=maxCombo") < highscoreList[i].combo)
                {
                    ES2.Save(highscoreList[i].combo, "highscore.txt?tag=maxCombo");
                }
                UpdatePersonal(i + 1, highscoreList[i].score, highscoreList[i].dist, highscoreList[i].combo);
                Debug.Log("Found User");
            }
        }
    }

    /// <summary>
    /// Shows the panel if hidden and loads the leaderboard before rebuilding in Score order.
    /// </summary>
    public void ToScore()
    {
        displayType = scoreSlot.DisplayType.Score;
        if (!hsRoot.activeSelf)
        {
            hsRoot.SetActive(true);
        }
        hsController.LoadLeaderboard();
        DownloadScore();

    }
    public void ToDistance()
    {
        displayType = scoreSlot.DisplayType.Distance;
        DownloadScore();
        hsController.LoadLeaderboard();

    }

    public void ToCombo()
    {
        displayType = scoreSlot.DisplayType.Combo;
        DownloadScore();
        hsController.LoadLeaderboard();

    }

    public void UpdatePersonal(int rank, int score, int dist, int combo)
    {
        scoreText.text = score.ToString();
        distText.text = dist.ToString();
        comboText.text = combo.ToString();
        rankText.text = rank.ToString();
    }
}
