/*
 * Runs one spike projectile. It grows from zero scale and aims at a point one unit above the
 * player. After a short hold it either flies to that point or, as a ground attack, stays in a
 * randomly tilted upright pose. It breaks on contact, on timeout or when the shared static
 * forcedBreak is raised. On breaking it releases its debris effects, then fades its child
 * renderers and destroys itself.
 */
using UnityEngine;

public class LisSpike : MonoBehaviour {
	public bool GroundAttack = false;
	/// <summary>
	/// Counts 60 units per second of fixed time from spawn. Past 45 a non-ground spike starts
	/// flying, and past 60 it breaks.
	/// </summary>
	float step = 0;
	float step2 = 0;
	
	Vector3 targetPos;
	
	bool broken = false;
	
	public Vector3 force1;
	public Vector3 force2;
	public AudioClip SFX1, SFX2;
	public ParticleSystem Debris;
	public ParticleSystem Debris2;
	public ParticleSystem Debris3;
	
	AudioSource source;
	Renderer r;
	BoxCollider bc;
	
	
	Renderer[] ChildRenderer;
	ParticleSystem ChildPS;
	/// <summary>
	/// Starts at 0.5 and, 30 units after the break, drops 0.6 per second, so it goes below -0.1 and
	/// ends the object about one second later.
	/// </summary>
	float childrenAlpha = 0.5f;
	
	/// <summary>
	/// Shared by every spike. The boss clears it in Awake and sets it in EnemyDeath, and while it
	/// is true each live spike breaks on its next tick.
	/// </summary>
	public static bool forcedBreak = false;
	
	// Use this for initialization
	void Start () {
		bc = GetComponent<BoxCollider>();
		r = GetComponent<Renderer>();
		source = GetComponent<AudioSource>();
		
		ChildPS = transform.GetChild(0).GetComponent<ParticleSystem>();
		
		// Slot 0 stays empty because child 0 holds the particle system, and the renderer loops
		// below also start at 1.
		ChildRenderer = new Renderer[8];
		for(int i = 1; i < transform.childCount; i++){
			ChildRenderer[i] =  transform.GetChild(i).GetComponent<Renderer>();
		}
		
		source.clip = SFX1;
		MainScr.audioHandler.Play(source, AudioHandler.AudioType.SFX);
		
		transform.localScale = new Vector3(0,0,0);
		
		// Captured once at spawn, so the flight heads to where the player was, not where they are
		// now.
		targetPos= new Vector3(MainScr.PlayerObj.transform.position.x, 
		MainScr.PlayerObj.transform.position.y + 1, 
		MainScr.PlayerObj.transform.position.z);
		
		if(!GroundAttack){
			transform.LookAt( MainScr.PlayerObj.transform );
		}else{
			transform.rotation = Quaternion.Euler(-90f + Random.Range(-10f, 10f), 90,-90);
		}
	
	}
	
	void FixedUpdate () {
        
        if(!MainScr.isGlobalPaused())
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1, 1, 1), 15 * Time.deltaTime);

            step += 1 * 60 * Time.deltaTime;
          
          if(step > 45){
            if(!GroundAttack){
                transform.position = Vector3.Lerp(transform.position, targetPos, 12 * Time.deltaTime);
            }
          }

            if (step > 60)
        {
            DestroySelf();
        }

            if(forcedBreak)
            {
                DestroySelf();
            }

          if(broken){
            step2 += 1 * 60 * Time.deltaTime;
            if(step2 > 30){
                childrenAlpha -= 0.59999996f * Time.deltaTime;
            }
            for(int i = 1; i < transform.childCount; i++){
                ChildRenderer[i].material.SetFloat("_Alpha", childrenAlpha);
            }
            
            if(childrenAlpha < -0.1f){
                Destroy(gameObject);
            }
          }

        }
    }
	
	void OnTriggerStay(Collider other){
		if(!GroundAttack){
			if(other.GetComponent<PlayerScr>() || 
				other.GetComponent<Collider>().gameObject.layer == 0){
				DestroySelf();
			}
		}else{
			if(other.GetComponent<PlayerScr>()){
				DestroySelf();
			}
		}
	}
	
	void DestroySelf(){
		// The broken guard makes repeated calls harmless, since the trigger, timeout and
		// forcedBreak can all fire on later ticks.
		if(!broken){
			if(ChildPS){
				ChildPS.Stop();
			}
			if(r){
				r.enabled = false;
			}
			if(bc){
				bc.enabled = false;
			}
			Debris.Play();
			// Unparenting lets each debris system keep playing after Destroy(gameObject) removes
			// the spike and its children.
			Debris.transform.parent = null;
			Debris2.Play();
			Debris2.transform.parent = null;
			Debris3.Play();
			Debris3.transform.parent = null;
			source.pitch = Random.Range(0.8f, 1.1f);
			source.clip = SFX2;
			MainScr.audioHandler.Play(source, AudioHandler.AudioType.SFX);
			
			CameraScript.shakeScreen(5 * 4, 10);
			
			broken = true;
		}
	}
}
