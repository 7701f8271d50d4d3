/*
 * Spawns a copy of prefab at this object's position each time the pause-aware counter passes
 * frequency, counted in 60ths of a second, then restarts the count from 0.
 */
using System;
using UnityEngine;

public class LustSkyVomitParent : MonoBehaviour
{
	private void FixedUpdate()
	{
		if (MainScr.isGlobalPaused())
		{
			return;
		}
		this.step += 60f * Time.deltaTime;
		if (this.step > this.frequency)
		{
			this.instance = UnityEngine.Object.Instantiate<GameObject>(this.prefab);
			this.instance.transform.position = base.transform.position;
			this.step = 0f;
		}
	}

	public GameObject prefab;

	private GameObject instance;

	private float step;

	public float frequency;
}
