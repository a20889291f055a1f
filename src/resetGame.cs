/*
 * Returns the scene to its pre-launch state. Start records the player and launch pad positions.
 * Reset stops the player's rigidbody, clears the slingshot's launch and aim values, restores both
 * positions, and zeroes score, combo, max combo and distance. It then replays the camera's
 * main-menu animation and calls the global Restart last.
 */
using UnityEngine;

public class resetGame : MonoBehaviour
{
    public Transform player;
    public Vector3 playerOrigin;
    public Transform launchPad;
    public Vector3 padOrigin;
    public globalBehaviour gScript;
    public mainMenu menuScript;
    // Start is called before the first frame update
    void Start()
    {
        playerOrigin = player.position;
        padOrigin = launchPad.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Reset()
    {
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Zeroing velocity and then making the body kinematic keeps physics from moving the player
        // while it is put back.
        player.GetComponent<Rigidbody>().isKinematic = true;

        Time.timeScale = 1;
        slingShooter sling = launchPad.GetComponent<slingShooter>();
        sling.launched = false;
        sling.active = false;
        sling.tilt = 0;
        sling.pan = 0;

        player.GetComponent<flyBehaviour>().Reset();
        player.parent = null;
        player.position = playerOrigin;
        launchPad.position = padOrigin;

        gScript.slowTime = false;
        gScript.score = gScript.combo = gScript.maxCombo = 0;
        gScript.flightDist = 0;
        Camera.main.GetComponent<Animator>().enabled = true;
        Camera.main.GetComponent<Animator>().Play("mainMenu");
        gScript.Restart();
    }
}
