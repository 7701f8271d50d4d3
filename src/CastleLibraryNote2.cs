/*
 * Makes a readable note: talking to it stops the player's movement and, after a 30-tick wait and
 * the system voice, shows four text lines in sequence, each 2.5 units above the note.
 */
using UnityEngine;

public class CastleLibraryNote2 : BaseNPC
{
	public override void OnTalk()
	{
		p3d.ClearVelocities(true);
		DialogueManager manager = main.GetComponent<DialogueManager>();
		Vector3 empty_v = new Vector3(0, 0, 0);

		manager.push(new DialogueWait(30));
		manager.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		manager.push(new DialogueText(MainScr.GetString("castlebook_02"), transform.gameObject, new Vector2(0f, 2.5f), true, true));
		manager.push(new DialogueText(MainScr.GetString("castlebook_03"), transform.gameObject, new Vector2(0f, 2.5f), true, true));
		manager.push(new DialogueText(MainScr.GetString("castlebook_04"), transform.gameObject, new Vector2(0f, 2.5f), true, true));
		manager.push(new DialogueText(MainScr.GetString("castlebook_05"), transform.gameObject, new Vector2(0f, 2.5f), true, true));

		manager.init();
	}
}
