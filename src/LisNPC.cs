/*
 * Runs a one-time NPC that vanishes after its five-line conversation, or when an active, enabled
 * PlayerDamage collider touches its trigger. Both paths go through LisDisappear, which records
 * flag 87, so Awake destroys lisObj whenever that flag is already 1.
 */
using System;
using UnityEngine;

public class LisNPC : BaseNPC
{
	private void Awake()
	{
		// Fills this class's own main and p3d fields, which OnTalk and LisDisappear use.
		this.main = MainScr.MainObj;
		this.p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		if (GameData.current.MomoEvent[87] == 1)
		{
			UnityEngine.Object.Destroy(this.lisObj.transform.gameObject);
		}
	}

	protected override void OnTriggerStay(Collider other)
	{
		base.OnTriggerStay(other);
		PlayerDamage component = other.GetComponent<PlayerDamage>();
		// hit stops a second call while the trigger keeps reporting contact.
		if (component != null && component.active && component.enabled && !this.hit)
		{
			this.LisDisappear();
		}
	}

	private void LisDisappear()
	{
		this.disappearFX.transform.gameObject.SetActive(true);
		// Detaching the effect means destroying lisObj below does not take the effect with it if
		// it is a child.
		this.disappearFX.transform.parent = null;
		GameData.SetFlag(87, 1);
		// Closes any running dialogue, so a hit in mid-conversation cuts the talk short.
		this.main.GetComponent<DialogueManager>().EndDialogue(false, false);
		this.hit = true;
		UnityEngine.Object.Destroy(this.lisObj.transform.gameObject);
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		component.push(new DialogueWait(30));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl2)));
		component.push(new DialogueSetSpeaker(MainScr.GetString("character_06")));
		component.push(new DialogueText(MainScr.GetString("lisnpc_dia01"), localPosition));
		component.push(new DialogueText(MainScr.GetString("lisnpc_dia02"), localPosition));
		component.push(new DialogueText(MainScr.GetString("lisnpc_dia03"), localPosition));
		component.push(new DialogueText(MainScr.GetString("lisnpc_dia04"), localPosition));
		component.push(new DialogueText(MainScr.GetString("lisnpc_dia05"), localPosition));
		component.push(new DialogueFunction(new Action(this.LisDisappear)));
		component.init();
	}

	public GameObject lisObj;
	public GameObject disappearFX;
	public AudioClip laughSFX;
	private GameObject main;
	private Platformer3D p3d;
	private bool hit;
}
