/*
 * Shows a click-through tutorial whose progress is kept under the ES3 key "init". On enable, the
 * object deactivates itself if the value is 2; if the key is missing or at most 1, it stores 0 and
 * shows the first page. Each left click hides the current page and shows the next. After the last
 * page it writes setTo to "init" when the key exists, clears the global initTut flag and
 * deactivates itself.
 */
using UnityEngine;

public class tutorialBehaviour : MonoBehaviour
{
    public globalBehaviour gScript;
    public GameObject[] tutPages;
    int curPage;
    public int setTo;

    void OnEnable()
    {
        curPage = 0;
        string key = "init";
        if (ES3.KeyExists("init"))
        {
            int init = ES3.Load<int>(key);
            if (init == 2)
            {
                gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            ES3.Save<int>(key, 0);
            Debug.Log(ES3.Load<int>(key));
            tutPages[0].SetActive(true);
        }
        if (ES3.KeyExists("init") && ES3.Load<int>("init") <= 1)
        {
            ES3.Save<int>(key, 0);
            Debug.Log(ES3.Load<int>(key));
            tutPages[0].SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This check runs on the frame after the click that moves past the last page, so curPage
        // equals the page count for one frame.
        if(curPage > tutPages.Length - 1)
        {
            curPage = 0;
            gScript.initTut = false;
            string key = "init";
            if (ES3.KeyExists("init"))
            {
                ES3.Save<int>(key, setTo);
                Debug.Log(ES3.Load<int>(key));
                gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }

        if (Input.GetMouseButtonDown(0))
        {
            tutPages[curPage].SetActive(false);
            curPage++;
            if (curPage < tutPages.Length)
            {
                tutPages[curPage].SetActive(true);
            }
        }
    }
}
