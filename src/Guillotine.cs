/*
 * Runs a repeating blade drop on a step clock counted in 60ths of a second while the game is not
 * paused. At downstep it tweens the blade 4.5 units down and enables the damage collider; 40 ticks
 * later it plays the sound. At upstep it tweens back up, clears the check flags and zeroes step so
 * the cycle repeats.
 */
using UnityEngine;

public class Guillotine : MonoBehaviour
{
	public float step;

	public float downstep;

	public float upstep;

	public bool check1;

	public bool check2;

	public bool check3;

	private BoxCollider DmgCollider;

    private Vector3 initPos; 

    private Vector3 finalPos;

    private AudioSource source;

    public AudioClip sfx;

    private void Start()
	{
        source = this.GetComponent<AudioSource>();
		DmgCollider = GetComponent<BoxCollider>();
		initPos = base.transform.position;
		// Low end of the drop, 4.5 units below the start position.
		finalPos = new Vector3(initPos.x, initPos.y - 4.5f, initPos.z);
	}

	private void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			MomoUpdate();
		}
	}

	private void MomoUpdate()
	{
		step += 60f * Time.deltaTime;
		// check1 makes the drop tween start once per cycle.
		if (step > downstep && !check1 && base.gameObject != null)
		{
			Tween rNTween = new Tween("easeInExpo", base.transform.position.y, finalPos.y, 60, -5f, 2f, delegate(float v, float t)
			{
				if (this != null)
				{
					base.transform.position = new Vector3(base.transform.position.x, v, base.transform.position.z);
                }
			}, delegate
			{
			});
			DmgCollider.enabled = true;
			check1 = true;
        }
		if (step > downstep + 40f && !check3)
		{
			MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 0f);
			check3 = true;
		}
		// Collider turns off only when y equals finalPos.y exactly, once the blade has landed.
		if (base.transform.position.y == finalPos.y)
		{
			DmgCollider.enabled = false;
		}
		if (step > upstep)
		{
			if (!check2)
			{
				Tween rNTween2 = new Tween("easeInExpo", base.transform.position.y, initPos.y, 60, -5f, 2f, delegate(float v, float t)
				{
					if (base.gameObject != null)
					{
						base.transform.position = new Vector3(base.transform.position.x, v, base.transform.position.z);
					}
				}, delegate
				{
				});
				DmgCollider.enabled = false;
				check2 = true;
			}
			check1 = false;
			check2 = false;
			check3 = false;
			// Restarting the clock and flags begins the next drop cycle from zero.
			step = 0f;
		}
	}
}
