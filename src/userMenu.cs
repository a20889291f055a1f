/*
 * Toggles a user panel: OpenUser flips active, and Update eases the parent animator's "open"
 * parameter toward 1 or 0 at four times deltaTime per frame. Start looks up the animator on the
 * parent and starts the panel closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class userMenu : MonoBehaviour
{
    public bool setFinal;
    public Vector2 posFinal;
    public Vector2 posOrigin;
    public RectTransform userIcon;
    public Vector3 userFinal;
    public Vector3 userOrigin;
    public bool active;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = transform.parent.GetComponent<Animator>();
        active = false;
    }

    // Update is called once per frame
    void Update()
    {
        int open;
        if (active)
        {
            open = 1;
        }
        else
        {
            open = 0;
        }

        anim.SetFloat("open", Mathf.Lerp(anim.GetFloat("open"), open, Time.deltaTime * 4));
    }

    public void OpenUser()
    {
        if (active)
        {
            active = false;
        }
        else
        {
            active = true;
        }
    }
}
