/*
 * Destroys its object once its audio stops, pausing the sound during the global pause if enabled.
 */
using UnityEngine;

public class SelfDestroyAudio : MonoBehaviour {
	public bool PauseWhenCombatPause;
	bool paused = false;
	AudioSource source;
	// Use this for initialization
	void Awake () {
		source = GetComponent<AudioSource> ();
	}
	
	void FixedUpdate () {
		if (PauseWhenCombatPause) {
			if (MainScr.isGlobalPaused()) {
				paused = true;
				source.Pause();
			} else {
				paused = false;
				source.UnPause(); 
			}
		}
		// A paused source reports not playing, so the flag prevents destruction.
		if (!source.isPlaying && !paused) {
			GameObject.Destroy (gameObject);
		}
	}
}
