/*
 * Gives the itemthrust item through a dialogue chain pushed in OnTalk. Touch adds the item and
 * swaps the particle effects. Explode plays sfx[1] with screen shake and rumble. The text is then
 * shown and flag 236 is set. RefreshUI runs as the final step and calls Refresh(0) on the ItemHUD
 * of MainScr.ItemHudObj.
 */
using System;
using UnityEngine;
using Fungus;

public class ChargeThrustNPC : BaseNPC
{
	private void Awake()
	{
		this.source = base.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Pushed as the last step in OnTalk, so Refresh(0) runs only after Touch has already added the
	/// item.
	/// </summary>
	private void RefreshUI()
	{
		MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
	}

	private void Touch()
	{
		Inventory inventory = GameData.inventory;
		ItemDB itemDatabase = GameData.itemDatabase;
		inventory.Add(itemDatabase.GetItem("itemthrust"), false, 1);
		MainScr.audioHandler.PlayOneShot(this.source, this.sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);
		Controller.setRumble(0.5f, 0.5f, 0.2f, 0);
		// Idle effects are stopped before the spiral and burst effects start. Both loops walk
		// their arrays, so an empty StandardFX or DestroyFX simply skips that part.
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
		component.push(new DialogueWait(30));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		DialogueFunction member = new DialogueFunction(new Action(this.Touch));
		component.push(member);
		component.push(new DialogueWait(60));
		DialogueFunction member2 = new DialogueFunction(new Action(this.Explode));
		component.push(member2);
		component.push(new DialogueWait(90));
		component.push(new DialogueText(MainScr.GetString("sys_dia55"), v));
		component.push(new DialogueSetFlag(236, 1));
		DialogueFunction member3 = new DialogueFunction(new Action(this.RefreshUI));
		component.push(member3);
		component.init();
	}

	public AudioClip[] sfx;

	public ParticleSystem[] StandardFX;

	public GameObject SpiralFX;

	public ParticleSystem[] DestroyFX;
}
