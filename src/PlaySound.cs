/*
 * Plays the SFX clip through this object's AudioSource via the shared audio handler, with a random
 * pitch, either at once on Awake, once when the player first comes near, or repeatedly while the
 * player stays near.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
    public AudioClip SFX;
    public bool looping;
    public Vector2 sfxPitchRange = new Vector2(1,1);
	AudioSource source;
    AudioSourcePooler audioPooler; // not actually being used oops
	public bool playFromRandomInterval;
	
	public bool playBasedOnDistance;
	public bool repeatPlayBasedOnDistance;
	public float minDistance;
	private Vector3 dist;
	private Vector3 _pos;
	
	private void Awake(){
        _pos = transform.position;
        source = GetComponent<AudioSource>();
		
        // Random.Range with equal ends returns that value, so the default (1,1) range keeps normal
        // pitch.
        source.pitch = UnityEngine.Random.Range(sfxPitchRange.x, sfxPitchRange.y);
		
		if(playFromRandomInterval){
			source.timeSamples = UnityEngine.Random.Range(0,1000);
		}
		
		if(!playBasedOnDistance){
            PlayOneShot(source, SFX, AudioHandler.AudioType.SFX, looping);
        }
	}
	void FixedUpdate(){
		if(playBasedOnDistance){
            dist.x = _pos.x - Platformer3D.Platformer3DCurrentPos.x;
            dist.y = _pos.y - Platformer3D.Platformer3DCurrentPos.y;
            dist.z = 0;
			
			// Offsets come from the spawn position cached in Awake, ignoring depth; with
			// minDistance 5 and offsets 3 and 4, sqrMagnitude is 25, not below 25, so nothing
			// plays.
			if(dist.sqrMagnitude < minDistance*minDistance){
				PlayOneShot(source, SFX, AudioHandler.AudioType.SFX, looping);
				// This stops FixedUpdate, ending any repeat check too.
				enabled = false;
			}
		}
		if(repeatPlayBasedOnDistance){
			dist = transform.position - Platformer3D.Platformer3DCurrentPos;
			dist.z = 0;
			
			if(dist.sqrMagnitude < minDistance * minDistance){
                source.enabled = true;
                PlayOneShot(source, SFX, AudioHandler.AudioType.SFX, false);
            }
            else{
				source.enabled = false;
			}
		}
	}
    private void PlayOneShot(AudioSource src, AudioClip clip, AudioHandler.AudioType audioType, bool loop = false) {
        MainScr.audioHandler.PlayOneShot(src, clip, audioType, loop);
    }
	public void Play(){
        PlayOneShot(source, SFX, AudioHandler.AudioType.SFX, looping);
	}
}
