/*
 * Shows a text line that closes itself after a set time. Once the text has fully appeared, it
 * counts down wait, then counts down fadeTime while hiding letters, and finally fades the box.
 * start makes the box unskippable, hidden during pause and without the corner sign, and sets the
 * global cutscene flag from the cutscene field.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueTextWait : DialogueText
{
	/// <summary>
	/// wait and fadeTime are counted at 60 per second, so 60 means one second.
	/// </summary>
	public float wait;
	public float fadeTime;
	public bool cutscene;
	
	private Vector2 displayOffset = Vector2.zero;
	private float padding = 16.0f;
	
	public DialogueTextWait(string text, float time, bool cs=true) : base(text)
	{
		this.wait = time;
		this.cutscene = cs;
	}
	
	public DialogueTextWait(string text, Vector2 position, float time = 60f, bool cs=true) : base(text, position)
	{
		this.wait = time;
		this.cutscene = cs;
	}
	
	public DialogueTextWait(string text, Rect rect, float time, bool cs=true) : base(text, rect)
	{
		this.wait = time;
		this.cutscene = cs;
	}
	
	public DialogueTextWait(string text, GameObject target, float time, bool above=true, bool cs=true) : base(text, target, above, false)
	{
		this.wait = time;
		this.cutscene = cs;
	}
	
	public DialogueTextWait(string text, GameObject target, Vector2 offset, float time, bool above=true, bool cs=true) : base(text, target, offset, above, false)
	{
		this.wait = time;
		this.cutscene = cs;
	}
	
	public DialogueTextWait(string text, GameObject target, Vector2 offset, float time, bool above, bool overrideOffset, bool cs=true) : base(text, target, offset, above, overrideOffset)
	{
		this.wait = time;
		this.cutscene = cs;
	}

	public override void start()
	{
		this.arrowSpacing = false;
		base.start();
        this.currentBox.hideDuringPause = true;
        this.currentBox.corner_sign.GetComponent<Image>().enabled = false;
        this.currentBox.unskippable = true;
        MainScr.sys_cutscene = (this.cutscene) ? 1 : 0;
	}
	
	public override void update()
	{
		if(this.currentBox == null)
		{
			return;
		}
		if(this.dynamic && this.target != null)
		{
			this.UpdatePosition();
		}
		// Counting happens only after the text box is done and while it is not already fading.
		if(this.currentBox.done && !this.currentBox.isFading)
		{
			this.wait = Mathf.MoveTowards(this.wait, 0.0f, Time.deltaTime * 60.0f);
			if(this.wait <= 0.0f)
			{
				this.fadeTime = Mathf.MoveTowards(this.fadeTime, 0.0f, Time.deltaTime * 60.0f);
				bool hasLetterFaded = this.currentBox.HideLetters();
				// Fading starts when HideLetters reports the letters gone or fadeTime reaches 0;
				// with fadeTime 0, that is the first frame after the wait.
				if(hasLetterFaded || this.fadeTime <= 0.0f)
				{
					this.currentBox.isFading = true;
				}
			}
		}
		else if(this.setTarget && this.target == null)
		{
			// A box tied to a target that has since been destroyed closes at once instead of
			// waiting.
			this.wait = 0.0f;
			this.currentBox.isFading = true;
		}
		if(this.currentBox.isFading)
		{
			this.fadeOutBox();
		}
	}
}
