/*
 * Sets an Animator's playback speed multiplier, where 1 is normal and 0 freezes it, then advances;
 * a null Animator is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueAnimSpeed : DialogueAction
{
	private Animator animAnimator;
	private float animSpeed;
	
	public DialogueAnimSpeed(Animator anim, float speed)
	{
		this.animAnimator = anim;
		this.animSpeed = speed;
	}
	
	public override void start()
	{
		if(this.animAnimator != null)
		{
			this.animAnimator.speed = this.animSpeed;
		}
		this.manager.next(false, false);
	}
}
