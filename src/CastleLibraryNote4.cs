using UnityEngine;

/// <summary>
/// A readable note shown as two system-voice pages, in the order they are pushed.
/// </summary>
public class CastleLibraryNote4 : BaseNPC
{
	public override void OnTalk()
	{
		p3d.ClearVelocities(true);
		DialogueManager manager = main.GetComponent<DialogueManager>();
		Vector3 empty_v = new Vector3(0, 0, 0);

		manager.push(new DialogueWait(30));
		manager.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		// Both pages use the same voice, set once above them.
		manager.push(new DialogueText(MainScr.GetString("castle_sat01"), transform.gameObject, new Vector2(0f, 2.5f), true, true));
		manager.push(new DialogueText(MainScr.GetString("castle_sat02"), transform.gameObject, new Vector2(0f, 2.5f), true, true));

		manager.init();
	}
}
