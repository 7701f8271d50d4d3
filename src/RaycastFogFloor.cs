/*
 * Moves this object every fixed step onto the first surface the ray hits straight below it.
 */
using UnityEngine;

public class RaycastFogFloor : MonoBehaviour
{
	void FixedUpdate()
	{
		Debug.DrawLine(transform.position, transform.position + Vector3.down * 100f, Color.red);

		RaycastHit hit;

		if (Physics.Raycast(transform.position, Vector3.down, out hit))
		{
			transform.position = hit.point;
		}
		
	}
}
