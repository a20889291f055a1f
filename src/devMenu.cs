/*
 * Runs a debug panel that slides open or closed and shows live values from the global game script
 * every frame. Activate flips a flag that Update uses to choose the button label and to ease the
 * animator's "open" parameter toward 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class devMenu : MonoBehaviour
{
    public globalBehaviour main;
    public Text hideText;
    public Text bufferText;
    public Text scoreText;
    public Text distanceText;
    public Text comboText;
    bool active;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            hideText.text = "Hide";
        }
        else
        {
            hideText.text = "Show";
        }

        Animator anim = GetComponent<Animator>();
        if (active)
        {
            // Lerping by three times deltaTime covers about 5% of the remaining gap per frame at
            // 60 fps, so the panel eases in without a fixed end time.
            anim.SetFloat("open", Mathf.Lerp(anim.GetFloat("open"), 1, Time.deltaTime * 3));
        }
        else
        {
            anim.SetFloat("open", Mathf.Lerp(anim.GetFloat("open"), 0, Time.deltaTime * 3));
        }

        bufferText.text = "Buffer : " + main.spawnBuffer.ToString();
        scoreText.text = "Score : " + main.score.ToString();
        distanceText.text = "Distance : " + main.flightDist.ToString();
        comboText.text = "Combo : " + main.combo.ToString();
    }

    public void Activate()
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
