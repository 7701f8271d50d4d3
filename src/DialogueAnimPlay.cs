/*
 * Plays a named Animator state on the given layer at the given normalized time, then advances; a
 * null Animator is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueAnimPlay : DialogueAction
{
	private Animator animAnimator;
	private string animName;
	private int animLayer;
	private float animTime;
	
	/// <summary>
	/// Defaults are layer -1 and time 0, which starts the state from its beginning.
	/// </summary>
	public DialogueAnimPlay(Animator anim, string name, int layer = -1, float time = 0f)
	{
		this.animAnimator = anim;
		this.animName = name;
		this.animLayer = layer;
		this.animTime = time;
	}
	
	public override void start()
	{
		if(this.animAnimator != null)
		{
			this.animAnimator.Play(this.animName, this.animLayer, this.animTime);
		}
		this.manager.next(false, false);
	}
}
