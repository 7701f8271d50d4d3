using UnityEngine;

/// <summary>
/// A readable note shown as three system-voice pages, in the order they are pushed.
/// </summary>
public class CastleLibraryNote3 : BaseNPC
{
	public override void OnTalk()
	{
		p3d.ClearVelocities(true);
		DialogueManager manager = main.GetComponent<DialogueManager>();
		Vector3 empty_v = new Vector3(0, 0, 0);

		// Each page is anchored 2.5 above the note object itself.
		manager.push(new DialogueWait(30));
		manager.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		manager.push(new DialogueText(MainScr.GetString("castlebook_06"), transform.gameObject, new Vector2(0f, 2.5f), true, true));
		manager.push(new DialogueText(MainScr.GetString("castlebook_07"), transform.gameObject, new Vector2(0f, 2.5f), true, true));
		manager.push(new DialogueText(MainScr.GetString("castlebook_08"), transform.gameObject, new Vector2(0f, 2.5f), true, true));

		manager.init();
	}
}
