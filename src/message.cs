/*
 * Shows one reusable banner: Broadcast colors its background and text and activates it. Setting
 * testSpawn or disable triggers a test message or hides the banner on the next frame.
 */
using UnityEngine;

public class message : MonoBehaviour
{
    public Transform messageSpawn;
    public Transform banner;
    public Vector3 spawnPos;
    public bool testSpawn;
    public RectTransform root;
    public bool disable;
    // Start is called before the first frame update
    void Start()
    {
        root = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (testSpawn)
        {
            Broadcast(Color.black, "Testing...");
        }

        if (disable)
        {
            disable = false;
            banner.gameObject.SetActive(false);
        }
    }

    public void Broadcast(Color color, string text)
    {
        messageBanner mMessage = banner.GetComponent<messageBanner>();
        mMessage.bkg.color = color;
        // The text uses the RGB inverse of the background with the same alpha; a background of (1,
        // .6, .5) gets text colored (0, .4, .5).
        mMessage.bannerText.color = new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
        mMessage.bannerText.text = text;
        banner.gameObject.SetActive(true);
        testSpawn = false;

    }
}
