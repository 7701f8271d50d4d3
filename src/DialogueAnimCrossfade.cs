/*
 * Starts an Animator cross-fade into a named state, using the stored normalized duration, layer
 * and time offset, then lets the manager move on at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueAnimCrossfade : DialogueAction
{
	private Animator animAnimator;
	private string animName;
	private float animDuration;
	private int animLayer;
	private float animTime;
	
	public DialogueAnimCrossfade(Animator anim, string name, float duration, int layer, float time)
	{
		this.animAnimator = anim;
		this.animName = name;
		this.animDuration = duration;
		this.animLayer = layer;
		this.animTime = time;
	}
	
	public override void start()
	{
		if(this.animAnimator != null)
		{
			// A missing Animator skips the fade but still advances, so the dialogue never stalls
			// here.
			this.animAnimator.CrossFade(this.animName, this.animDuration, this.animLayer, this.animTime);
		}
		this.manager.next(false, false);
	}
}
