/*
 * Scales its AudioSource's starting volume by the music or effects setting at start and, when
 * continuous is set, every frame.
 */
using UnityEngine;

public class volumeAdjuster : MonoBehaviour {

	public enum AudioType {Music, SFX};
	public AudioType audType;
	AudioSource aud;
	float originVol;
	public bool continuous;

	// Use this for initialization
	void Start () {
		aud = GetComponent<AudioSource> ();
		originVol = aud.volume;
		if (audType == AudioType.Music) {
			aud.volume = originVol * settings.mVol;
		} else {
			aud.volume = originVol * settings.sfxVol;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (continuous == true) {
			if (audType == AudioType.Music) {
				aud.volume = originVol * settings.mVol;
			} else {
				aud.volume = originVol * settings.sfxVol;
			}
		}
	}
}
