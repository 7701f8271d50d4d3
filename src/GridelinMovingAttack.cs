using UnityEngine;

public class GridelinMovingAttack : MonoBehaviour{
	public int	direction;						///Direction the attack is made in
	public float	step;						///Frame counter
	public float	step2;						///Frame counter
	public float	lifetime = 10f;				///seconds it stacks around in your face if untill it disappears
	public ParticleSystem[]	AttackFX;			///Particle array
	private AudioSource	source;					///Reference to the audio source
	public AudioClip	sfx;					///Sound effect of the attack moving

	void Start(){
		source = GetComponent<AudioSource>();		//get the audiosource component
	}

	void FixedUpdate(){
		// Paused time never advances the counters, so it never uses up the lifetime.
		if(!MainScr.isGlobalPaused()){
			step += (60f * Time.deltaTime);			//keep in 60 fps
			step2 += (60f * Time.deltaTime);		//keep in 60 fps
			if(step > 10){							//if the tick has reached,
				for(int i=0; i<AttackFX.Length; i++){ //cycle the attack
					AttackFX[i].Play();				//Play the particles
				}
				MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 0f);	//Player sound effect
				// Positive direction steps toward negative x, half a unit per tick.
				transform.position = new Vector3(transform.position.x - (0.5f * direction), transform.position.y, transform.position.z);	//Move the attack in the lane
				step = 0;							//reset frame counter
			}
			// Counters count 60ths of a second, so lifetime 10 ends the attack past 600, about ten
			// seconds.
			if(step2 > 60 * lifetime){				//if time is up for the attackd
				for(int i=0; i<AttackFX.Length; i++){ //Loop through the particle list
					// Unparent the effects so Destroy below leaves their particles to finish.
					AttackFX[i].transform.parent = null; //Detach from the parent
				}
				Destroy(gameObject);				//Remove the attack from the game
			}
		}
	}
}
