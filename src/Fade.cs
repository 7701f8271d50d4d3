/*
 * Waits 8.3 seconds, then fades the renderer's material alpha by 0.6 per second and destroys the
 * object once alpha drops below zero.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
    float step = 0;
	Color c;

	void Awake()
	{
		c = GetComponent<Renderer>().material.color;
	}
    
	void FixedUpdate()
    {
		
		step +=0.01f * Time.deltaTime * 60;
		
		if (step > 5)
		{
			c.a -= 0.01f * Time.deltaTime * 60;
			GetComponent<Renderer>().material.color = c;
		}
		
		if (c.a < 0)
        {
			Destroy(gameObject);
		}
        
    }
    
}
