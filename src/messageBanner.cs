using UnityEngine;
using UnityEngine.UI;

public class messageBanner : MonoBehaviour
{
    public bool destroy;
    public Image bkg;
    public Text bannerText;
    // Start is called before the first frame update
    void Start()
    {
        destroy = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (destroy)
        {
            gameObject.SetActive(false);
        }
    }
}
