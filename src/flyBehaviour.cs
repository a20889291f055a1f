/*
 * Steers the flying player each frame. Mouse drag or the input axes give hor and vert, which feed
 * a lateral speed (step), a momentum clamped to 0.1–5 in normal flight, and a drop term; together
 * these set pitch, height and sideways position. Before flight, lineUp glides the player to
 * launchDest and then swaps the animated body for the flying one. A warp centers the player and
 * leaves a shield that fades out afterwards. Hitting an obstacle or sinking below ground ends the
 * run through Bounce, which slows time, shows the score and disables this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class flyBehaviour : MonoBehaviour
{

	public string userName;
	public float flyHeight;
	public float momentum = 0.1f;
	public bool isJumping;
	public float jumpHeight;
	float x;
	[HideInInspector]
	public float vert, hor, rot;
	public float step = 0.1f;
	Vector2 tapPos;
	public int jumps;
	public Transform[] jumpIcons;
	public float drop;
	public bool terminalDive;
	public globalBehaviour gScript;
	public AudioSource windSFX;
	public Animator anim;
	public Transform body;
	public GameObject bouncePart, bounceFX;
	public bool inWarp;
	public Transform warp, jetStreams, diveFX;
	public Renderer[] diveMaterials;
	Vector3 prevPos;
	public GameObject animBody, flyBody;
	public Animator flyAnim;
	[HideInInspector]
	public bool swapBodies;

	public Vector3 launchDest;
	public bool lineUp;
	public GameObject boostFX;
	float boostPos, boost;
	public GameObject shield;
	bool shielded;
	float shieldBuffer, panV;

	public int vertInverse;
	[HideInInspector]
	public bool closeCall;
	public Transform pack, flyPack, animPack;
	// Use this for initialization
	void Start ()
	{
		cam = Camera.main.transform.GetComponent<Animator>();
	}

	void OnEnable() {
		// Syncing x to the current position stops the first frame from snapping the player
		// sideways.
		x = transform.position.x;
		step = 0.1f;
		flyAnim.Play("fly");
		Application.targetFrameRate = 30;
		panV = 0;
	}

	void OnTriggerEnter(Collider other) {
		// Parenting to the obstacle makes the player ride along with it. Bounce with false skips
		// the physics throw and drops the time scale to 0.1.
		if (enabled && other.transform.tag == "Obstacle" && !inWarp && !shielded) {
			transform.parent = other.transform;
			gScript.gameOver = true;
			Bounce(0.1f, false);

		}
	}

	public void SwapPack() {
		if (flyBody.gameObject.activeSelf)
		{
			pack = flyPack;
		}
		else {
			pack = animPack;
		}
	}

	void Update()
	{
		if (flyBody.gameObject.activeSelf)
		{
			pack = flyPack;
		}
		else
		{
			pack = animPack;
		}

		// Trail length follows momentum: momentum 4 gives a z scale of 1.
		jetStreams.transform.localScale = new Vector3(1,1,.25f*momentum);
		// distBuffer only grows during the line-up, so the shader speed keeps that head start.
		Shader.SetGlobalFloat("_flySpeed", ((distBuffer + gScript.flightDist) * 10));

		// Warp In Handling
		if(lineUp)
		{
			distBuffer += Time.deltaTime * 10f;
			// The approach speeds up with momentum and ends within 0.15 units. Until then, the
			// early return skips input, warp and ground checks.
			transform.position = Vector3.Lerp(transform.position, launchDest, (0.8f * momentum) * Time.deltaTime);
			x = launchDest.x;
			if (Vector3.Distance(transform.position, launchDest) < 0.15f)
			{
				animBody.SetActive(false);
				flyBody.SetActive(true);
				flyAnim.Play("fly");
				step = 0;
				lineUp = false;
				swapBodies = false;
			}
			return;
		}

		if (settings.invert)
		{
			vertInverse = 1;
		}
		else
		{
			vertInverse = -1;
		}

		float mxStream = momentum / 3f;
		if (mxStream < 0) mxStream = 0;
		if (mxStream > 1) mxStream = 1;

		// panV only accumulates, so the shader's pan offset keeps growing while flying.
		panV += Time.deltaTime * 0.1f * momentum * 0.05f;

		Shader.SetGlobalFloat("_panV", -panV);

		// A new warp is not entered while the shield from an earlier one still shows. Returning
		// here skips the cap of 5 below, so only the cap of 10 applies during a warp.
		if (inWarp && !shield.activeSelf)
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(warp.position.x, warp.position.y, transform.position.z), Time.deltaTime * 2);
			if (momentum > 10) momentum = 10;
			shielded = true;
			flyHeight = transform.position.y;
			x = transform.position.x;
			hor = 0;
			vert = 0;
			step = 0;
			transform.eulerAngles = new Vector3(90, transform.eulerAngles.y, transform.eulerAngles.z);
			flyAnim.Play("warpSpin");
			return;
		}

		if (shielded && !inWarp)
		{
			// The flip plays only on the first shield frame. The buffer grows 1.5 per second, and
			// the shield ends once it passes 5, after about 3.3 seconds of scaled time.
			if (shieldBuffer == 0) flyAnim.Play("flip");
			shield.SetActive(true);
			shieldBuffer += Time.deltaTime * 1.5f;
			shield.GetComponent<Renderer>().material.SetFloat("_fade", 5 - shieldBuffer);
			if (shieldBuffer > 5)
			{
				shielded = false;
				shield.SetActive(false);
				shieldBuffer = 0;
			}
		}

		// Dropping below this height counts as hitting the ground, which uses the physics throw at
		// time scale 0.3.
		if (transform.position.y < -0.15f)
		{
			gScript.gameOver = true;
			Bounce(0.3f, true);
			return;
		}

		if (!windSFX.isPlaying) windSFX.Play();
		if (Input.GetMouseButtonDown(0))
		{
			tapPos = Input.mousePosition;
		}

		if (Input.GetMouseButton(0))
		{
			// Drag distance from the press point sets the input. With sensitivity 1, vertical
			// saturates at 200 pixels and horizontal at 40. Dragging up 100 pixels with invert off
			// gives 100 × -1 × 0.005 = -0.5, a climb.
			vert = ((Input.mousePosition.y - tapPos.y) * vertInverse) * 0.005f * gScript.sensitivity;

			if (vert < -1) vert = -1;
			if (vert > 1) vert = 1;
			hor = (Input.mousePosition.x - tapPos.x) * 0.025f * gScript.sensitivity;

			if (hor < -1) hor = -1;
			if (hor > 1) hor = 1;
		}
		else
		{
			vert = Input.GetAxis("Vertical") * gScript.sensitivity * vertInverse;
			hor = Input.GetAxis("Horizontal") * gScript.sensitivity;
		}

		// Inside the ±0.1 dead zone the lateral speed eases back to zero; outside it, the speed
		// accumulates faster at high momentum.
		if (hor > 0.1f || hor < -0.1f) step = step + hor * Time.deltaTime * 0.25f * momentum;
		else step = Mathf.Lerp(step, 0, 1.5f * Time.deltaTime);

        if (step > 0.1f) step = 0.1f;
        if (step < -0.1f) step = -0.1f;

        if (vert < 0.1f && vert > -0.1f && momentum > 1) flyHeight += Time.deltaTime * 0.1f;

        // Positive vert dives: height falls and momentum rises. Negative vert climbs: height rises
        // and momentum falls.
        if (vert < -0.1f || vert > 0.1f) {
			if (drop <= 0.007f) drop = drop + (vert*Time.deltaTime)*0.00075f;
			momentum += ((0.25f + (momentum * 0.05f)) * Time.deltaTime) * vert;
			if (vert > 0.1f)
			{
				flyHeight -= momentum * 0.25f * Time.deltaTime;
				momentum += ((0.05f + (momentum * 0.05f)) * Time.deltaTime);
				drop += Time.deltaTime * 0.001f;
			}
			if (vert < -0.1f) {
				flyHeight += momentum * 0.15f * Time.deltaTime;
				momentum -= ((0.08f + (momentum * 0.1f)) * Time.deltaTime);
				drop -= Time.deltaTime * 0.005f;
			}
		}
		else {
			drop = Mathf.Lerp(drop, 0, 0.6f * Time.deltaTime);
			hor = Mathf.Lerp(hor, 0, 0.6f * Time.deltaTime);
			vert = Mathf.Lerp(vert, 0, 0.6f * Time.deltaTime);
		}

		if (drop > 0.007f) drop = 0.007f;
		if (drop < -0.007f) drop = -0.007f;

		//terminal dive handling
		if (momentum > 5) momentum = 5;
		if (momentum >= 4.5f)
		{
			terminalDive = true;
		}
		else
		{
			terminalDive = false;
		}

		// The pitch target rises with momentum and dive input. Momentum 2 with no drop aims at 46
		// degrees. Momentum 5, drop 0.007 and vert 1 with invert off aim at 20 + 65 + 35 = 120.
		rot = Mathf.Lerp(rot, 20f + (momentum * 13) + 10*(drop * vert * -vertInverse * 500), 4 * Time.deltaTime);
        if (rot > 135) rot = 135;

        transform.eulerAngles = new Vector3(rot, transform.eulerAngles.y, transform.eulerAngles.z);

		// Momentum decays in proportion to itself. Below 3.5 the player also sinks, by 1 unit per
		// second at momentum 1.
		momentum -= Time.deltaTime * 0.25f * (momentum / 4f);
		if (momentum < 3.5f) {
			flyHeight -= Time.deltaTime * 0.5f * (3.0f - momentum);
		}

		// The floor keeps the division by momentum below finite; at momentum 0.1 that term sinks
		// the player 1 unit per second.
		if(momentum < 0.1f) momentum = 0.1f;

		// Vertical input widens side steps: with vert 1 the factor is 1 + 0.75 × 0.75 ≈ 1.56. x
		// then stays within ±1.6.
		x += step * Time.deltaTime * 10f * (1 + Mathf.Abs(vert - 0.25f) * 0.75f);
		if (x > 1.6f) x = 1.6f;
		if (x < -1.6f) x = -1.6f;

		transform.position = new Vector3(x, flyHeight, Mathf.Lerp(transform.position.z, -4.5f, Time.deltaTime * 1f));

        flyHeight -= (Time.deltaTime * 0.1f) / momentum;

		boostPos = Mathf.Lerp(boostPos, boost, Time.deltaTime);

		if(transform.position.y > 3.5f)
		{
			transform.position = new Vector3(transform.position.x, 3.5f, transform.position.z);
		}
		flyAnim.SetFloat("hor", hor);
	}

	/// <summary>
	/// Animator speed scales with momentum and is capped at 5. The added momentum may pass 5 until
	/// the next Update clamps it.
	/// </summary>
	public void Jump() {
		Animator jumper = body.GetComponent<Animator>();
		jumper.speed = momentum * 0.1f;
		if (jumper.speed > 5) jumper.speed = 5;
		if (!inWarp) {
			jumper.Play("flip");
			
		}
		
		momentum += 0.8f;
		boost += 0.1f;
		this.boostFX.SetActive(true);
	}

	Animator cam;
	float distBuffer;

	/// <summary>
	/// Fires only while closeCall is false, and nothing here clears it.
	/// </summary>
	public void CloseCall()
	{
		if (!closeCall)
		{
			gScript.message.Broadcast(Shader.GetGlobalColor("_globalColor"), "Close Call!");
			Jump();
			closeCall = true;
		}
	}
	Transform tempTarget;

	public void Bounce(float time, bool bounce) {
        if (bounce)
        {
            Rigidbody r = GetComponent<Rigidbody>();
            r.isKinematic = false;
            // Random.Range with ints excludes the upper bound, so the offsets are -1 or 0, -1 to
            // 4, and 1 to 3.
            r.AddForce((Vector3.up + Vector3.forward + new Vector3(Random.Range(-1, 1), Random.Range(-1, 5), Random.Range(1, 4))) * 100, ForceMode.Acceleration);
            r.AddTorque((Vector3.forward + Vector3.up) * 1000, ForceMode.Acceleration);
            Instantiate(bounceFX, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.identity);
        }
        gScript.slowTime = true;
        // The time scale stays lowered until something resets it, such as HSController before it
        // loads scene 0.
        Time.timeScale = time;
		windSFX.Stop();
		Instantiate(bouncePart, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
        gScript.ShowScore();
        // Disabling the component stops Update, and OnTriggerEnter checks enabled, so neither
        // calls Bounce again until it is re-enabled.
        enabled = false;
	}

	public void Reset() {
		flyBody.SetActive(false);
		anim.gameObject.SetActive(true);
		anim.Play("squatMid");
		transform.eulerAngles = Vector3.zero;
		animBody.transform.eulerAngles = Vector3.zero;
		flyBody.transform.eulerAngles = Vector3.zero;
	}
}
