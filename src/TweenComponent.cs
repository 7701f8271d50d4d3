/*
 * Drives one value from start to end over steps sixtieths of a second. Each FixedUpdate advances
 * step, maps step/steps through the easing named by ease, and passes the result with the raw step
 * to onUpdate. Once step reaches steps, it calls onComplete and destroys the whole GameObject.
 * Both delegates are invoked without a null check, so they must be assigned before the first tick.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenComponent : MonoBehaviour 
{
	/// <summary>
	/// Elapsed time in sixtieths of a second, in the same units as steps.
	/// </summary>
	private float step;
	private float v;
	public float start;
	public float end = 1;
	/// <summary>
	/// Duration in sixtieths of a second, so steps 30 is about 0.5 s; with 0 the first tick divides
	/// by zero and also completes.
	/// </summary>
	public int steps;
	public float alpha;
	public float beta;
	private static Dictionary<string, int> fa;
	public string ease = "linear";
	public OnUpdate onUpdate;
	public OnComplete onComplete;

	private float interpolate()
	{
		float a = start;
		float b = end;
		// Progress from 0 toward 1; it can pass 1 on the last tick, since each tick adds 60 *
		// deltaTime: at 1.2 per tick, steps 10 ends at step 10.8 and c 1.08.
		float c = step / steps;
		switch (ease)
		{
		case "linear":
			return Tween.linear (a, b, c);
		case "quadratic":
			return Tween.quadratic (a, b, c);
		case "squareroot":
			return Tween.squareroot (a, b, c);
		case "cubic":
			return Tween.cubic (a, b, c);
		case "cuberoot":
			return Tween.cuberoot (a, b, c);
		case "exponential":
			return Tween.exponential(a, b, c, alpha);
		case "elastic":
			return Tween.elastic (a, b, c, alpha, beta);
		case "sin":
			return Tween.sin (a, b, c, alpha);
		case "cos":
			return Tween.cos (a, b, c, alpha);

		// These names pass progress first, then start, the change end - start, and a duration of 1
		// matching c's 0-to-1 range.
		case "Linear": return Tween.Linear(c, a, b - a, 1); 

		case "easeOutExpo": return Tween.ExpoEaseOut(c, a, b - a, 1);
		case "easeInExpo": return Tween.ExpoEaseIn(c, a, b - a, 1);
		case "easeInOutExpo": return Tween.ExpoEaseInOut(c, a, b - a, 1);
		case "easeOutInExpo": return Tween.ExpoEaseOutIn(c, a, b - a, 1);
		case "easeOutCirc": return Tween.CircEaseOut(c, a, b - a, 1);
		case "easeInCirc": return Tween.CircEaseIn(c, a, b - a, 1);
		case "easeInOutCirc": return Tween.CircEaseInOut(c, a, b - a, 1);
		case "easeOutInCirc": return Tween.CircEaseOutIn(c, a, b - a, 1);
		case "easeOutQuad": return 	Tween.QuadEaseOut(c, a, b - a, 1);
		case "easeInQuad": return Tween.QuadEaseIn(c, a, b - a, 1);
		case "easeInOutQuad": return Tween.QuadEaseInOut(c, a, b - a, 1);
		case "easeOutInQuad": return Tween.QuadEaseOutIn(c, a, b - a, 1);
		case "easeOutSine": return Tween.SineEaseOut(c, a, b - a, 1);
		case "easeInSine": return Tween.SineEaseIn(c, a, b - a, 1);
		case "easeInOutSine": return Tween.SineEaseInOut(c, a, b - a, 1);
		case "easeOutInSine": return Tween.SineEaseOutIn(c, a, b - a, 1);
		case "easeOutCubic": return Tween.CubicEaseOut(c, a, b - a, 1); 
		case "easeInCubic": return Tween.CubicEaseIn(c, a, b - a, 1);
		case "easeInOutCubic": return Tween.CubicEaseInOut(c, a, b - a, 1);
		case "easeOutInCubic": return Tween.CubicEaseOutIn(c, a, b - a, 1);
		case "easeOutQuart": return Tween.QuartEaseOut(c, a, b - a, 1);
		case "easeInQuart": return Tween.QuartEaseIn(c, a, b - a, 1);
		case "easeInOutQuart": return Tween.QuartEaseInOut(c, a, b - a, 1);
		case "easeOutInQuart": return Tween.QuartEaseOutIn(c, a, b - a, 1);
		case "easeOutQuint": return Tween.QuintEaseOut(c, a, b - a, 1);
		case "easeInQuint": return Tween.QuintEaseIn(c, a, b - a, 1);
		case "easeInOutQuint": return Tween.QuintEaseInOut(c, a, b - a, 1);
		case "easeOutInQuint": return Tween.QuintEaseOutIn(c, a, b - a, 1);
		case "easeOutElastic": return Tween.ElasticEaseOut(c, a, b - a, 1);
		case "easeInElastic": return Tween.ElasticEaseIn(c, a, b - a, 1);
		case "easeInOutElastic": return Tween.ElasticEaseInOut(c, a, b - a, 1);
		case "easeOutInElastic": return Tween.ElasticEaseOutIn(c, a, b - a, 1);
		case "easeOutBounce": return Tween.BounceEaseOut(c, a, b - a, 1);
		case "easeInBounce": return Tween.BounceEaseIn(c, a, b - a, 1);
		case "easeInOutBounce": return Tween.BounceEaseInOut(c, a, b - a, 1);
		case "easeOutInBounce": return Tween.BounceEaseOutIn(c, a, b - a, 1);
		case "easeOutBack": return Tween.BackEaseOut(c, a, b - a, 1);
		case "easeInBack": return Tween.BackEaseIn(c, a, b - a, 1);
		case "easeInOutBack": return Tween.BackEaseInOut(c, a, b - a, 1);
		case "easeOutInBack": return Tween.BackEaseOutIn(c, a, b - a, 1);
		// The string switch is case-sensitive, so unknown or miscased names like EaseOutQuad fall
		// back to linear.
		default:
			return Tween.linear (a, b, c);
		}
	}

	void Start () {}

	void FixedUpdate()
	{
		step += 60.0f * Time.deltaTime;
		// interpolate runs before the completion check, so the final onUpdate receives the
		// overshot progress.
		this.onUpdate(interpolate(), step);
		if (step >= steps)
		{
			this.onComplete();
			// The whole GameObject is destroyed, not just this component, so anything else
			// attached to it goes too.
			Destroy(gameObject);
		}
	}
}
