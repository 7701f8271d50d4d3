/*
 * After step passes 2, about two fixed steps, pulls the object's local z back by a random amount
 * up to 0.005 once, then disables itself.
 */
using UnityEngine;

public class FixZFighting : MonoBehaviour
{
    float step = 0;

    // Update is called once per frame
    void FixedUpdate()
    {
        step += 60*Time.deltaTime;
        
		if (step > 2)
        {
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - Random.Range(0f, 0.005f));
            this.enabled = false;
		}
        
    }
}
