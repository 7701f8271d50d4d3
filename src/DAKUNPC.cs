/*
 * Walks the player up, waits, and plays two Girl1 lines, then pauses with a second wait of 60
 * before a third line. It reads no flags, so every talk repeats it.
 */
using UnityEngine;

public class DAKUNPC : BaseNPC
{
	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 zero = new Vector3(0f, 0f, 0f);
		component.push(new DialogueFunction(new System.Action(this.PlayerWalkToTalk)));
		component.push(new DialogueWait(45));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
		component.push(new DialogueText(MainScr.GetString("dev_dia11"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.push(new DialogueText(MainScr.GetString("dev_dia12"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		// A pause between dev_dia12 and dev_dia13 inside the same sequence.
		component.push(new DialogueWait(60));
		component.push(new DialogueText(MainScr.GetString("dev_dia13"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.init();
	}
}
