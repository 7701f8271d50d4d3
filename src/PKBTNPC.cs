/*
 * Talking stops the player, walks them into place and, after a DialogueWait of 45, shows dev_dia09
 * then dev_dia10 with the Boy1 voice, 2.5 units above this object.
 */
using System;
using UnityEngine;

public class PKBTNPC : BaseNPC
{
	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		component.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
		component.push(new DialogueWait(45));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
		component.push(new DialogueText(MainScr.GetString("dev_dia09"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.push(new DialogueText(MainScr.GetString("dev_dia10"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.init();
	}
}
