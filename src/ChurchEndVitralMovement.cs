/*
 * Scrolls this object vertically at movespd per sixtieth of a second, independent of frame rate.
 */
using UnityEngine;

public class ChurchEndVitralMovement : MonoBehaviour
{
	public float movespd;
	
    void FixedUpdate()
    {
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + movespd * 60.0f * Time.deltaTime, this.transform.position.z);
    }
}
