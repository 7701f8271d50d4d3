/*
 * When talked to, stops the player and shows one note in the system voice above this object.
 */
using UnityEngine;

public class PrincessBedroomNote : BaseNPC
{
	public override void OnTalk()
	{
		p3d.ClearVelocities(true);
		DialogueManager d = main.GetComponent<DialogueManager>();

		d.push(new DialogueWait(30));
		d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));

		d.push(new DialogueText(MainScr.GetString("bed_note01"), this.transform.gameObject, new Vector2(0, 2.5f)));
		d.init();
	}
}
