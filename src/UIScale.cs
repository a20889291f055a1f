using UnityEngine;

public class UIScale : MonoBehaviour
{
    public float scale;
    float scaleOrigin;
    // Start is called before the first frame update
    void Start()
    {
        scaleOrigin = transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        if(Screen.width > Screen.height)
        {
            transform.localScale = Vector3.one * (scaleOrigin * scale);
        }
        else
        {
            transform.localScale = Vector3.one * scaleOrigin;
        }
    }
}
