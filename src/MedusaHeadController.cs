/*
 * Spawns enemies beyond the far side of the SceneExits area from the player. Three are tried at
 * start, then one each time step passes spawnFrequency (60 ticks, about once a second at 60 Hz),
 * while fewer than 15 are counted. The count's only decrement is a timer that frees one slot every
 * 3600 ticks.
 */
using System;
using UnityEngine;

public class MedusaHeadController : MonoBehaviour
{
	private void Start()
	{
		for (int i = 0; i < 3; i++)
		{
			this.Spawn();
		}
	}

	private void FixedUpdate()
	{
		if (MainScr.isGlobalPaused())
		{
			return;
		}
		this.CustomUpdate();
	}

	private void Spawn()
	{
		// Without a SceneExits instance there is no area to measure, so nothing spawns and the
		// count stays unchanged.
		if (SceneExits.sceneExits == null)
		{
			return;
		}
		Vector3 position = Platformer3D.Platformer3DCurrentPos;
		Transform transform = SceneExits.sceneExits.transform;
		// The area is centred on the SceneExits transform and is localScale.x wide. For example,
		// with centre 0 and width 40 the left edge is -20. A player below x -15 then gets an enemy
		// at x 25 ± 3 facing -1, and the mirror case applies on the right. A player in the middle
		// gets none.
		if (position.x < transform.position.x - transform.localScale.x * 0.5f + 5f)
		{
			this.EnemyInst = UnityEngine.Object.Instantiate<GameObject>(this.EnemyPrefab);
			this.EnemyInst.GetComponent<MedusaHeadSkullBehaviour>().facing = -1;
			// y lands within 6 units of the player. z is fixed at -113.
			this.EnemyInst.transform.position = new Vector3(transform.position.x + transform.localScale.x * 0.5f + 5f + UnityEngine.Random.Range(-3f, 3f), Platformer3D.Platformer3DCurrentPos.y + UnityEngine.Random.Range(-6f, 6f), -113f);
			this.EnemyInst.transform.parent = base.transform;
			this.NumberOfEnemiesSpawned++;
			return;
		}
		if (position.x > transform.position.x + transform.localScale.x * 0.5f - 5f)
		{
			this.EnemyInst = UnityEngine.Object.Instantiate<GameObject>(this.EnemyPrefab);
			this.EnemyInst.GetComponent<MedusaHeadSkullBehaviour>().facing = 1;
			this.EnemyInst.transform.position = new Vector3(transform.position.x - transform.localScale.x * 0.5f - 5f + UnityEngine.Random.Range(-3f, 3f), Platformer3D.Platformer3DCurrentPos.y + UnityEngine.Random.Range(-6f, 6f), -113f);
			this.EnemyInst.transform.parent = base.transform;
			this.NumberOfEnemiesSpawned++;
		}
	}

	private void CustomUpdate()
	{
		this.step += 60f * Time.deltaTime;
		if (this.step > this.spawnFrequency)
		{
			if (this.NumberOfEnemiesSpawned < 15)
			{
				this.Spawn();
			}
			// step resets even when the cap blocks a spawn, so spawn attempts keep their spacing.
			this.step = 0f;
		}
		this.step2 += 60f * Time.deltaTime;
		if (this.step2 > 3600f)
		{
			this.NumberOfEnemiesSpawned--;
			this.step2 = 0f;
		}
	}

	public GameObject EnemyPrefab;

	private GameObject EnemyInst;

	public float step;

	public int NumberOfEnemiesSpawned;

	private float step2;

	private float spawnFrequency = 60f;
}
