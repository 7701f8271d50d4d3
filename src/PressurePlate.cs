/*
 * Makes a plate that, when touched by a collider whose WorldInteractions allows it, plays a sound,
 * sinks, and then sets a game flag and/or switches on an object. OnTriggerStay only records the
 * press, and FixedUpdate does the movement and the delayed trigger while the game is not paused.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
	public bool triggerFlag;
	public bool triggerObj;
	public int eventToSet;
	public GameObject objToActivate;
	[Header("--------")]
	public AudioClip sfx;

	private float step = 0;
	private bool stepped = false;
	Vector3 init_post, final_pos;

	AudioSource source;

	BoxCollider bc;

	void Awake()
	{
		bc = GetComponent<BoxCollider>();
		source = GetComponent<AudioSource>();
		init_post = transform.position;
		final_pos = new Vector3(transform.position.x, transform.position.y - 2.0f, transform.position.z);
	}


	void OnTriggerStay(Collider other)
	{
		if (other.GetComponent<WorldInteractions>())
		{
			WorldInteractions wi = other.GetComponent<WorldInteractions>();
			if (wi.canTriggerPressurePlates && !stepped)
			{
				MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true);
				// Turning off the collider and setting stepped keep the sound from playing a
				// second time.
				bc.enabled = false;
				stepped = true;
			}
		}
	}

	void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused() && stepped)
		{
			// Sinks toward a point 2 units below the start at about 0.6 units per second, so the
			// full drop takes about 3.3 seconds.
			transform.position = Vector3.MoveTowards(transform.position, final_pos, 0.59999996f * Time.deltaTime);
			step += 60.0f * Time.deltaTime;

			// step grows by 60 per second, so this fires about half a second after the press and
			// again on every unpaused step after that.
			if (step > 30)
			{
				if (triggerFlag)
				{
					GameData.SetFlag(eventToSet, 1);
				}

				if (triggerObj)
				{
					objToActivate.transform.gameObject.SetActive(true);
				}
			}
		}
	}
}
