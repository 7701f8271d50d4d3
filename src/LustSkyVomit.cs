/*
 * Drops an object 0.2 units per unpaused physics step, after shifting it randomly by up to 2 units
 * on x at start. When it falls below y -7.71, it plays its particle systems and a sound once,
 * guarded by splashed.
 */
using System;
using UnityEngine;

public class LustSkyVomit : MonoBehaviour
{
	private void Start()
	{
		this.source = base.GetComponent<AudioSource>();
		// The pooler is created at runtime and given this object's AudioSource for the pooled
		// PlayOneShot overload used below.
		this.pooler = base.gameObject.AddComponent<AudioSourcePooler>();
		this.pooler.audioSource = this.source;
		base.transform.position = new Vector3(base.transform.position.x + UnityEngine.Random.Range(-2f, 2f), base.transform.position.y, base.transform.position.z);
	}

	private void FixedUpdate()
	{
		if (MainScr.isGlobalPaused())
		{
			return;
		}
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y - 0.2f, base.transform.position.z);
		if (base.transform.position.y < -7.71 && !this.splashed)
		{
			for (int i = 0; i < this.ps.Length; i++)
			{
				this.ps[i].Play();
			}
			MainScr.audioHandler.PlayOneShot(this.source, this.pooler, this.sfx, AudioHandler.AudioType.SFX, false, true, 0f);
			this.splashed = true;
		}
	}

	public AudioClip sfx;

	public ParticleSystem[] ps;

	private bool splashed;

	private AudioSource source;

	private AudioSourcePooler pooler;
}
