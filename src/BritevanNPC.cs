/*
 * Plays one Boy1-voiced line, dev_dia05, above this NPC after DialogueWait(45); it reads no flags
 * and repeats the same way on every talk.
 */
using UnityEngine;

public class BritevanNPC : BaseNPC
{
	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 zero = new Vector3(0f, 0f, 0f);
		component.push(new DialogueWait(45));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
		component.push(new DialogueText(MainScr.GetString("dev_dia05"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.init();
	}
}
