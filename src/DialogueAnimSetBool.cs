/*
 * Sets one boolean parameter on an Animator, then advances the dialogue; a null Animator is
 * skipped but the step still completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueAnimSetBool : DialogueAction
{
	private Animator animAnimator;
	private string animBoolString;
	private bool animBoolState;
	
	public DialogueAnimSetBool(Animator anim, string name, bool state)
	{
		this.animAnimator = anim;
		this.animBoolString = name;
		this.animBoolState = state;
	}
	
	public override void start()
	{
		if(this.animAnimator != null)
		{
			this.animAnimator.SetBool(this.animBoolString, this.animBoolState);
		}
		this.manager.next(false, false);
	}
}
