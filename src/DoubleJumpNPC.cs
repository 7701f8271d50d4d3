/*
 * Gives the itemuppercut item through a dialogue chain pushed in OnTalk. After a wait, Touch adds
 * the item, plays sfx[0], rumbles at (0.5, 0.5, 0.2) and swaps StandardFX for SpiralFX and
 * DestroyFX. After another wait, Explode plays sfx[1], shakes the screen and rumbles at (0.55,
 * 0.55, 0.5). After a last wait, the text is shown and flag 242 is set.
 */
using System;
using UnityEngine;
using Fungus;

public class DoubleJumpNPC : BaseNPC
{
	private void Awake()
	{
		this.source = base.GetComponent<AudioSource>();
	}

	private void Touch()
	{
		Inventory inventory = GameData.inventory;
		ItemDB itemDatabase = GameData.itemDatabase;
		inventory.Add(itemDatabase.GetItem("itemuppercut"), false, 1);
		MainScr.audioHandler.PlayOneShot(this.source, this.sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);
		Controller.setRumble(0.5f, 0.5f, 0.2f, 0);
		for (int i = 0; i < this.StandardFX.Length; i++)
		{
			this.StandardFX[i].Stop();
		}
		this.SpiralFX.transform.gameObject.SetActive(true);
		for (int j = 0; j < this.DestroyFX.Length; j++)
		{
			this.DestroyFX[j].Play();
		}
	}

	private void Explode()
	{
		MainScr.audioHandler.PlayOneShot(this.source, this.sfx[1], AudioHandler.AudioType.SFX, false, true, 0f);
		CameraScript.shakeScreen(20f, 15f, 0, 30f);
		Controller.setRumble(0.55f, 0.55f, 0.5f, 0);
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 v = new Vector3(0f, 0f, 0f);
		// Waits separate the effect steps: 30 before Touch, 60 before Explode and 90 before the
		// text.
		component.push(new DialogueWait(30));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		DialogueFunction member = new DialogueFunction(new Action(this.Touch));
		component.push(member);
		component.push(new DialogueWait(60));
		DialogueFunction member2 = new DialogueFunction(new Action(this.Explode));
		component.push(member2);
		component.push(new DialogueWait(90));
		component.push(new DialogueText(MainScr.GetString("sys_dia44"), v));
		// Setting the flag is the last step; unlike the sibling NPCs, no function step follows it.
		component.push(new DialogueSetFlag(242, 1));
		component.init();
	}

	public AudioClip[] sfx;

	public ParticleSystem[] StandardFX;

	public GameObject SpiralFX;

	public ParticleSystem[] DestroyFX;
}
