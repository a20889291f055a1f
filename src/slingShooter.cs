/*
 * Runs the slingshot launch. Before launch, holding the mouse turns the drag from the press point
 * into tilt (vertical) and pan (horizontal). These turn the pivot, pose the player's animator, aim
 * a crosshair and set music volume. Releasing at tilt -10 or lower enables the flyBehaviour with
 * values scaled from the pull and sets active, which ends this input handling. The bands are
 * redrawn every frame, and once the saddle passes a forward threshold the rig slides toward -z and
 * disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class slingShooter : MonoBehaviour {

	public float tilt;
	public float pan;
	public float bandThickness = 0.4f;
	Vector2 tapPos;
	Vector2 curPos;
	public Transform pivot;
	public flyBehaviour flyMan;
	public globalBehaviour gScript;
	public bool active;
	public Transform leftRear;
	public Transform rightRear;
	public LineRenderer line1;
	public LineRenderer line2;
	public Transform saddle;
	public bool launched;
	public bool hold;
	public GameObject vJoystick;
	public GameObject crosshair;

	public AudioSource gameAud;
	float audOrigin;

	public Animator anim;

	void DrawBands ()
	{
		line1.SetPosition (0, line1.transform.position);
		line1.SetPosition (1, leftRear.position);
		line1.startWidth = bandThickness;

		line2.SetPosition (0, line2.transform.position);
		line2.SetPosition (1, rightRear.position);
		line2.startWidth = bandThickness;
	}

	void Start ()
	{
		audOrigin = gameAud.volume;
	}

	void Update ()
	{
		if (gScript.initTut == true) {
			return;
		}

		if (transform.position.z < -10 && Vector3.Distance (transform.position, saddle.position) < 0.25f) {
			enabled = false;
		}

		DrawBands ();

		///////////////////////BAND STUFF/////////////////////
		if (saddle.localPosition.z > 0.025f) {
			launched = true;
		}
		
		if (launched == true) {
			saddle.position = Vector3.Lerp (saddle.position, transform.position + new Vector3 (0, 1.5f, 0), 10 * Time.deltaTime);
			transform.position -= new Vector3 (0, 0, 9) * Time.deltaTime;
		}

		if (hold == true && gScript.gameStarted == true) {
			hold = false;
		}

		if (gScript.gameStarted == false) {
			return;
		}

		if (active == false && Input.GetMouseButton (0)) {
			gameAud.transform.GetComponent<volumeAdjuster> ().enabled = false;
			// tilt stays within -100..0, so tilt -50 gives half the stored volume times
			// settings.mVol; volumeAdjuster is turned off so it does not overwrite this.
			gameAud.volume = -tilt * 0.01f * audOrigin * settings.mVol;
		}

		if (Input.GetMouseButtonDown (0) && active == false) {
			gameAud.Play ();
			tapPos = Input.mousePosition;
		}

		///////////////////LAUNCH TO GAME /////////////////////
		if (Input.GetMouseButtonUp (0) && active == false && hold == false && tapPos != Vector2.zero) {

			crosshair.SetActive (false);

			//Sound Stuff
			gameAud.volume = audOrigin * settings.mVol;
			gameAud.transform.GetComponent<volumeAdjuster> ().enabled = true;

			// A pull weaker than -10 cancels: tilt and the squat pose reset and nothing launches.
			if (tilt > -10) {
				tilt = 0;
				flyMan.anim.SetFloat ("squat", 0f);
				return;
			} else {

				tapPos = Vector3.zero;
				active = true;

				vJoystick.SetActive (true);
				flyMan.enabled = true;
				// tilt -80 gives flyHeight 2 and momentum 4; pan 12 puts the destination x at
				// -1.2.
				flyMan.flyHeight = tilt * -0.025f;
				flyMan.momentum = tilt * -0.05f;
				flyMan.launchDest = new Vector3 (-pan * 0.1f, tilt * -0.025f, -4.5f);
				flyMan.lineUp = true;
				flyMan.pack.SendMessage ("Burst");
				gScript.startTwinkle.SetActive (false);
				if (tilt < -50) {
					flyMan.anim.Play ("launch_flip");
				}
				else {
					flyMan.anim.Play ("launch");
				}
				flyMan.SwapPack ();
				flyMan.flyPack.SendMessage ("AddColor", Color.white * (tilt * -0.2f));
				gScript.ReleaseOrb (0);
				return;
			}
		} else if (Input.GetMouseButton (0) && active == false) {

			crosshair.gameObject.SetActive (true);
			// Uses the same formula as launchDest, so the crosshair marks the aim; it reads last
			// frame's tilt and pan, which are updated below.
			crosshair.transform.position = new Vector3 (-pan * 0.1f, tilt * -0.025f, -4.5f);

			pan = (Input.mousePosition.x - tapPos.x) * 0.2f;
			// Dragging down 100 pixels gives tilt -40; dragging right 50 pixels gives pan 10.
			tilt = (Input.mousePosition.y - tapPos.y) * 0.4f;
			flyMan.anim.SetFloat ("squat", tilt * 0.01f);
			flyMan.anim.SetFloat ("lean", pan * 0.065f);
		} else {
			tilt = Mathf.Lerp (tilt, 0f, 10 * Time.deltaTime);
			pan = Mathf.Lerp (pan, 0f, 10 * Time.deltaTime);
			if (active == true && launched == false) {
				saddle.position = flyMan.transform.position - flyMan.transform.forward * 0.5f - new Vector3(0f, 0.25f, 0f);
			}
		}

		//////////////////////CONTROLLING PIVOT//////////////////////
		if (tilt < -100) {
			tilt = -100f;
		}
		if (tilt > 0) {
			tilt = 0f;
		}

		if (pan < -12) {
			pan = -12f;
		}
		if (pan > 12) {
			pan = 12f;
		}

		// After clamping, the pivot turns at most 50 degrees about y and 12 about z.
		pivot.localEulerAngles = new Vector3 (0f, tilt * 0.5f, -pan);
	}
}
