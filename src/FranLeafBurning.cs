/*
 * Raises _DissolveAmt from step toward 1 at 0.12 per second, about 8.3 seconds from zero.
 */
using UnityEngine;

public class FranLeafBurning : MonoBehaviour {
	
	public float step;

	void FixedUpdate ()
	{
        if (step < 1)
        { 
            step += 0.12f * Time.deltaTime;
        }

		this.GetComponent<Renderer>().material.SetFloat("_DissolveAmt", step);
	}
}
