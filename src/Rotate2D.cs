/*
 * Turns this object by angle degrees about its local z on every unpaused fixed step.
 */
using UnityEngine;

public class Rotate2D : MonoBehaviour
{
	public float angle;
	
	void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			transform.Rotate(0, 0, angle, Space.Self);
		}
	}
}
