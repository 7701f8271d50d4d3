/*
 * Stores a voice object on the manager as its current dialogue voice, then advances.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueVoice : DialogueAction
{
	private DialogueVoiceObject voice;
	
	public DialogueVoice(DialogueVoiceObject v)
	{
		this.voice = v;
	}
	
	public override void start()
	{
		this.manager.dialogueVoice = this.voice;
		this.manager.next(false, false);
	}
}
