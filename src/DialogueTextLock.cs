/*
 * Dialogue text that sets MainScr.sys_cutscene to 1 after building its box, and sets it to 0 when
 * closed.
 */
using UnityEngine;

public class DialogueTextLock : DialogueText {

	int oldState;

	public DialogueTextLock(string text, Vector2 position) : base(text, position){}

	public override void start(){
		base.start ();

		oldState = MainScr.sys_cutscene;
		MainScr.sys_cutscene = 1;
	}

	public override void onClosed(){
		MainScr.sys_cutscene = 0;
	}
}
