/*
 * Plays a short talk: the same dev_dia07 line three times, a camera shake, then dev_dia08, all
 * anchored above this object.
 */
using System;
using UnityEngine;

public class nkNPC : BaseNPC
{
	private void Shake()
	{
		CameraScript.shakeScreen(60f, 8.5f, 0, 30f);
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		component.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
		component.push(new DialogueWait(45));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
		component.push(new DialogueText(MainScr.GetString("dev_dia07"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.push(new DialogueText(MainScr.GetString("dev_dia07"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.push(new DialogueText(MainScr.GetString("dev_dia07"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		// Queued as a step, so the shake comes after the third line and before the last one.
		component.push(new DialogueFunction(new Action(this.Shake)));
		component.push(new DialogueText(MainScr.GetString("dev_dia08"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.init();
	}
}
