/*
 * Moves a UFO toward dest while spinning its hull, and tints the beam and glass with the inverse
 * of the global shader color. Within 10 units of dest it snaps there and shows the beam. Once the
 * animator's current state has finished, the beam hides and dest moves 150 up. The UFO is
 * destroyed above y 100.
 */
using UnityEngine;

public class ufoBehaviour : MonoBehaviour {

	public Vector3 dest;
	float rot;
	public Transform hull;
	public GameObject beam;
	public Renderer beamRend;
	public Renderer glass;
	public AudioSource beamAud;
	public Animator anim;
	
	// Use this for initialization
	void Start () {
		GetComponent<AudioSource> ().volume *= settings.sfxVol;
		beamAud.volume *= settings.sfxVol;
	}
	
	// Update is called once per frame
	void Update () {

		Color curGlobal = Shader.GetGlobalColor("_globalColor");
		// Each channel is inverted, so global (0.2, 0.6, 1) gives (0.8, 0.4, 0).
		Color newColor = new Color (1 - curGlobal.r, 1 - curGlobal.g, 1 - curGlobal.b, 1f);
		beamRend.material.SetColor ("_Color", newColor);
		glass.material.SetColor ("_Color", newColor);
		glass.material.SetColor ("_EmissionColor", newColor);

		transform.position = Vector3.Lerp (transform.position, dest, Time.deltaTime * 0.25f);
		rot += Time.deltaTime * 400f;
		hull.transform.eulerAngles = new Vector3 (0f, rot, 0f);
		if (Vector3.Distance (transform.position, dest) < 10) {
			beam.gameObject.SetActive (true);
			transform.position = dest;
		}

		if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1 && !anim.IsInTransition (0)) {
			beam.gameObject.SetActive (false);
			// This repeats each frame while the state stays finished, so dest keeps climbing.
			dest += new Vector3 (Random.Range (-5,5), 150, Random.Range (-2, 2));
		}

		if (transform.position.y > 100.0f) {
			Destroy (gameObject);
		}
	}
}
