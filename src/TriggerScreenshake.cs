/*
 * Waits delay, then fires one horizontal or vertical screen shake, optionally clearing the current
 * shake first, and disables itself so it fires once.
 */
using UnityEngine;

public class TriggerScreenshake : MonoBehaviour 
{

	public bool priority;
	public bool vertical;

	public float duration;
	public float intensity;

	public float delay;
	public int shakeType;

	//HARDCODE
	public float shakeInterval = 30.0f;

	private float step;

	void FixedUpdate()
	{
		if (MainScr.isGlobalPaused () == false)
		{
			// step grows by 60 per second while unpaused, so delay is in sixtieths of a second:
			// delay 30 fires after about 0.5 s.
			step +=  60.0f * Time.deltaTime;

			if (step > delay)
			{
				if (priority == true)
				{
					CameraScript.resetScreenShake ();
				}

				if (vertical == false)
				{
					CameraScript.shakeScreen (duration, intensity, 0, 30.0f);
				}
				else 
				{
					CameraScript.VerticalshakeScreen (duration, intensity, shakeType, shakeInterval);
				}
				enabled = false;
			}
		}
	}
}
