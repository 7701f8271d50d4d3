/*
 * Runs an intro sequence. Touching the trigger switches on the Doors objects. Once event flag 0xE8
 * is set, a counter plays out timed stages: music fade, sound, screen shake, LustFx, then
 * LustBoss. After that the object removes itself. If flag 0x39 is already set, the object destroys
 * itself on Start.
 */
using System;
using UnityEngine;

public class LustIntro : MonoBehaviour
{
	private void Start()
	{
		// Destroy is deferred to the end of the frame, so the two lookups below still run.
		if (GameData.current.MomoEvent[0x39] == 1)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.MJ = MainScr.MusicControllerObj.GetComponent<MusicController>();
		this.source = base.GetComponent<AudioSource>();
	}

	private void OnTriggerStay(Collider other)
	{
		// OnTriggerStay fires on every physics step while the player stays inside, so triggered
		// limits the door activation to once.
		if (other.GetComponent<PlayerScr>() != null && !this.triggered)
		{
			for (int i = 0; i < this.Doors.Length; i++)
			{
				this.Doors[i].transform.gameObject.SetActive(true);
			}
			this.triggered = true;
		}
	}

	private void FixedUpdate()
	{
		if (GameData.current.MomoEvent[0xE8] != 1)
		{
			return;
		}
		// step counts in 60ths of a second: at 60 Hz it gains 1 per step, so 180 is about 3 s and
		// 1200 about 20 s.
		this.step += 60f * Time.deltaTime;
		// Each check flag latches its stage, so it fires only once as step passes its threshold.
		if (this.step > 0f && !this.check3)
		{
			this.MJ.fadeOut = true;
			this.check3 = true;
		}
		if (this.step > 180f && !this.check)
		{
			MainScr.audioHandler.PlayOneShot(this.source, this.sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);
			CameraScript.shakeScreen(180f, 40f, 0, 30f);
			this.LustFx.transform.gameObject.SetActive(true);
			this.check = true;
		}
		if (this.step > 400f && !this.check2)
		{
			MainScr.audioHandler.PlayOneShot(this.source, this.sfx[1], AudioHandler.AudioType.SFX, false, true, 0f);
			CameraScript.shakeScreen(30f, 8f, 0, 30f);
			this.LustBoss.transform.gameObject.SetActive(true);
			this.check2 = true;
		}
		if (this.step > 460f && !this.check4)
		{
			this.check4 = true;
		}
		if (this.step > 1200f)
		{
			UnityEngine.Object.Destroy(base.transform.gameObject);
		}
	}

	public GameObject[] Doors;

	public GameObject LustFx;

	public GameObject LustBoss;

	public AudioClip[] sfx;

	public float step;

	public bool check;

	public bool check2;

	public bool check3;

	public bool check4;

	public bool triggered;

	private MusicController MJ;

	private AudioSource source;
}
