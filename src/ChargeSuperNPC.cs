/*
 * Gives the itemsuper item through a dialogue chain pushed in OnTalk. Touch adds the item, plays
 * sfx[0], rumbles and swaps StandardFX for SpiralFX and DestroyFX. Then sfx[1] plays, the text
 * appears and flag 235 is set. The second clip is a DialoguePlaySound step rather than a method,
 * so it brings no screen shake or second rumble.
 */
using System;
using UnityEngine;
using Fungus;

public class ChargeSuperNPC : BaseNPC
{
	private void Awake()
	{
		this.source = base.GetComponent<AudioSource>();
	}

	private void Touch()
	{
		Inventory inventory = GameData.inventory;
		ItemDB itemDatabase = GameData.itemDatabase;
		inventory.Add(itemDatabase.GetItem("itemsuper"), false, 1);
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

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 v = new Vector3(0f, 0f, 0f);
		component.push(new DialogueWait(30));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		DialogueFunction member = new DialogueFunction(new Action(this.Touch));
		component.push(member);
		component.push(new DialogueWait(60));
		// sfx[1] is read here, while the chain is being built rather than when the step runs, so
		// sfx must already hold two clips when OnTalk is called.
		DialoguePlaySound member2 = new DialoguePlaySound(this.source, this.sfx[1]);
		component.push(member2);
		component.push(new DialogueWait(90));
		component.push(new DialogueText(MainScr.GetString("sys_dia56"), v));
		component.push(new DialogueSetFlag(235, 1));
		component.init();
	}

	public AudioClip[] sfx;

	public ParticleSystem[] StandardFX;

	public GameObject SpiralFX;

	public ParticleSystem[] DestroyFX;
}
