/*
 * Shows one leaderboard row: the background colour is set once in Start, then each frame the
 * username and the value picked by displayType are written and the scale is fixed at 0.48.
 */
using UnityEngine;
using UnityEngine.UI;

public class scoreSlot : MonoBehaviour {
    public enum DisplayType
    {
        Score,
        Distance,
        Combo
    }
    public DisplayType displayType;
    public string username;
    public Text userText;
    public string score;
    public string dist;
    public Text scoreText;
    public string maxCombo;
    public Image backImage;
    public Color color;
	// Use this for initialization
	void Start () {
        // Colour must be set before the first frame; later changes are not shown.
        backImage.color = color;
	}

    // Update is called once per frame
    void Update () {
        transform.localScale = new Vector3(0.48f, 0.48f, 0.48f);


        userText.text = username;
        if (displayType == DisplayType.Score)
        {
            scoreText.text = score;
        }
        if (displayType == DisplayType.Distance)
        {
            scoreText.text = dist;
        }
        if (displayType == DisplayType.Combo)
        {
            scoreText.text = maxCombo;
        }
           
    }
}
