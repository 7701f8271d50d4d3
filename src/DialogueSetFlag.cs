/*
 * Writes a value into a GameData flag by index, then advances the dialogue in the same call.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueSetFlag : DialogueAction
{
	private int ev;
	private int value;
	
	public DialogueSetFlag(int e, int v)
	{
		this.ev = e;
		this.value = v;
	}
	
	public override void start()
	{
		GameData.SetFlag(this.ev, this.value);
		this.manager.next(false, false);
	}
}
