/*
 * Spins a loading icon. Start publishes this instance as the static main, and Show and Hide toggle
 * the icon. While the icon is active, Update turns it 100 degrees per second; when hidden, the
 * angle resets.
 */
using UnityEngine;

public class loadIcon : MonoBehaviour
{
    public static loadIcon main;
    public GameObject icon;
    float rot;
    public Material iconMat;
    // Start is called before the first frame update
    void Start()
    {
        main = this;
    }

    private void Update()
    {
        if (icon.activeSelf)
        {
            icon.transform.eulerAngles = new Vector3(0, 0, rot);
            rot -= Time.deltaTime * 100;
        }
        else
        {
            rot = 0;
        }
    }

    public void Show()
    {
        icon.SetActive(true);
    }

    public void Hide()
    {
        icon.SetActive(false);
    }
}
