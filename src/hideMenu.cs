/*
 * Toggles the main menu between hidden and shown. Update eases an eye icon's height toward 0.9
 * when hidden and toward 24 when shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class hideMenu : MonoBehaviour
{
    public GameObject mainMenu;
    bool hidden;
    public GameObject xIcon;
    public GameObject menuRoot;
    public globalBehaviour gScript;
    public RectTransform eyeIcon;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (hidden)
        {
            eyeIcon.sizeDelta = new Vector2(eyeIcon.sizeDelta.x, Mathf.Lerp(eyeIcon.sizeDelta.y, .9f, 4 * Time.deltaTime));
        }
        else
        {
            eyeIcon.sizeDelta = new Vector2(eyeIcon.sizeDelta.x, Mathf.Lerp(eyeIcon.sizeDelta.y, 24, 4 * Time.deltaTime));
        }
    }

    public void Hide()
    {
        if (hidden)
        {
            hidden = false;
            mainMenu.GetComponent<mainMenu>().ShowAll();
        }
        else
        {
            hidden = true;
            // Passing true to CloseAll leaves main-menu objects tagged "Hider" active while
            // everything else closes.
            mainMenu.GetComponent<mainMenu>().CloseAll(true);
        }
    }
}
