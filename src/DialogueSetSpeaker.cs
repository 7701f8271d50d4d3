/*
 * Stores a speaker string on the manager, then advances to the next action.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueSetSpeaker : DialogueAction
{
	private string speaker = string.Empty;
	
	public DialogueSetSpeaker(string s)
	{
		this.speaker = s;
	}
	
	public override void start()
	{
		this.manager.speaker = this.speaker;
		this.manager.next(false, false);
	}
}
