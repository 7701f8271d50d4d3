/*
 * Shows a cutscene caption: a timed text line drawn with TMP text at a chosen alignment. Its start
 * adds muting and the special box graphic on top of the timed-text setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueTextCutscene : DialogueTextWait
{
	public DialogueTextCutscene(string text, float time, int alignment=0) : base(text, time)
	{
		this.textAlignment = alignment;
		this.useTMPText = true;
	}
	
	public DialogueTextCutscene(string text, float time, bool fadeOut, int alignment=0) : base(text, time)
	{
		this.textAlignment = alignment;
		this.useTMPText = true;
		if(fadeOut)
		{
			// 60 gives the letters up to one second to fade; without it, fadeTime stays 0 and the
			// box fades right after the wait.
			this.fadeTime = 60.0f;
		}
	}
	
	public override void start()
	{
		this.arrowSpacing = false;
		base.start();
		this.currentBox.corner_sign.GetComponent<Image>().enabled = false;
        this.currentBox.unskippable = true;
        this.currentBox.mute = true;
		this.currentBox.BoxGraphic.MakeSpecial();
		MainScr.sys_cutscene = (this.cutscene) ? 1 : 0;
	}
}
