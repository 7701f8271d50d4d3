/*
 * Drives a pendulum-like hanging object that drops in elastic-fast when the player comes within 6
 * units while MomoEvent[177] is 1, then swings around a fixed pivot. FixedUpdate integrates the
 * swing: position is placed on a circle of the tweened radius around the pivot, gravity-style pull
 * and damping change angle_speed, and the object is rotated to match. OnTriggerStay lets a
 * PlayerDamage collider kick the swing sideways, records the attacker's objects so one attack
 * counts once, and starts the step2 clock. Three seconds after the first hit, the radius tweens
 * back to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuguSpider : MonoBehaviour
{
	public bool spawned;

	public bool hitByPlayer;

	public bool despawn;

	public GameObject HDSprite;

	public GameObject OGSprite;

	public GameObject RotateObj;

	private AudioSource source;

	public AudioClip sfx;

	public AudioClip sfx2;

	public AudioClip sfx3;

	/// <summary>
	/// Time since spawn in 60ths of a second, so 30 is half a second and 60 is one second.
	/// </summary>
	public float step;

	public float step2;

	private bool Gugugu;

	/// <summary>
	/// Pivot of the swing, captured from RotateObj's start position before anything moves it.
	/// </summary>
	private Vector2 point;

	private float radius;

	/// <summary>
	/// Swing angle in radians; at 0 RotateObj hangs straight below point.
	/// </summary>
	public float angle;

	public float angle_speed;

	public float finalRadius = 3f;

	public ParticleSystem PS;

	private float lerpTimer;

	/// <summary>
	/// Attacker objects that already landed a hit, so a lingering overlap cannot hit again.
	/// </summary>
	private List<GameObject> InstancesHit;

	public GameObject HitFxPrefab;

	private GameObject HitFxInstance;

	private void Awake()
	{
		point.x = RotateObj.transform.position.x;
		point.y = RotateObj.transform.position.y;
		source = GetComponent<AudioSource>();
		if (GameData.current.MomoEvent[100] > 0)
		{
			HDSprite.transform.gameObject.SetActive(value: false);
			OGSprite.transform.gameObject.SetActive(value: true);
		}
		// The hit handler calls SetFlag(101, 1), and Awake removes the object when MomoEvent[101]
		// is 1.
		if (GameData.current.MomoEvent[101] == 1)
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		InstancesHit = new List<GameObject>();
	}

	private void OnTriggerStay(Collider other)
	{
		PlayerDamage component = other.GetComponent<PlayerDamage>();
		// Hits are ignored during the first half second after spawning and once despawn has begun.
		if (component != null && component.active && component.enabled && !despawn && spawned && step > 30f && !InstancesHit.Contains(component.gameObject))
		{
			// Only the x sign survives normalisation: spider right of player gives x = 1 and
			// angle_speed = -0.05, a push away from the player.
			Vector3 vector = base.transform.position - component.transform.position;
			vector.y = 0f;
			vector.z = 0f;
			vector.Normalize();
			angle_speed = 0.05f * vector.x * -1f;
			HitFxInstance = Object.Instantiate(HitFxPrefab);
			HitFxInstance.transform.position = base.transform.position;
			if (!hitByPlayer)
			{
				MainScr.audioHandler.PlayOneShot(source, sfx3, AudioHandler.AudioType.SFX, false, true, 0f);
				hitByPlayer = true;
			}
			GameData.SetFlag(101, 1);
			PS.Play();
			// The collider, its parent and its direct children are all recorded, so another
			// collider on the same attacker can't score a second hit.
			if (other.transform.parent != null)
			{
				AddHit(other.transform.parent.gameObject);
			}
			AddHit(other.transform.gameObject);
			for (int i = 0; i < other.transform.childCount; i++)
			{
				if (other.transform.GetChild(i).gameObject != null)
				{
					AddHit(other.transform.GetChild(i).gameObject);
				}
			}
			CleanUpHits();
		}
	}

	private void AddHit(GameObject hit)
	{
		if (!InstancesHit.Contains(hit))
		{
			InstancesHit.Add(hit);
		}
	}

	private void CleanUpHits()
	{
		// Walks backwards so RemoveAt does not shift unvisited entries and skip one.
		for (int num = InstancesHit.Count - 1; num >= 0; num--)
		{
			GameObject gameObject = InstancesHit[num];
			if (gameObject == null)
			{
				InstancesHit.RemoveAt(num);
			}
		}
	}

	private void FixedUpdate()
	{
		Vector3 vector = base.transform.position - MainScr.PlayerObj.transform.position;
		vector.z = 0f;
		// Distance is measured in x and y only; sqrMagnitude under 36 means closer than 6 units.
		if (GameData.current.MomoEvent[177] == 1 && vector.sqrMagnitude < 36f && !spawned)
		{
			MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 0f);
			new Tween("elastic", 0f, finalRadius, 60, -5f, 2f, delegate(float v, float t)
			{
				radius = v;
			}, delegate
			{
			});
			GameData.SetFlag(9, 15);
			GameData.SetFlag(10, 0);
			FranChatNotification.active = true;
			spawned = true;
		}
		if (spawned)
		{
			step += 60f * Time.deltaTime;
		}
		if (hitByPlayer)
		{
			step2 += 60f * Time.deltaTime;
		}
		// Cos(angle + pi/2) and -sin(angle + pi/2) give (-sin angle, -cos angle) times radius, so
		// angle 0 sits directly below the pivot.
		RotateObj.transform.position = new Vector3(point.x + radius * Mathf.Cos(angle + 1.57079637f), point.y - radius * Mathf.Sin(angle + 1.57079637f), RotateObj.transform.position.z);
		angle += angle_speed * 60f * Time.deltaTime;
		if (radius != 0f)
		{
			// Restoring pull like a pendulum: stronger on a short radius, with radius clamped at
			// 0.01 to avoid dividing by almost zero.
			angle_speed -= Mathf.Sin(angle) / Mathf.Max(radius, 0.01f) * 0.025f * 60f * Time.deltaTime;
		}
		// Damps the swing by 5 percent each fixed step.
		angle_speed *= 0.95f;
		RotateObj.transform.eulerAngles = new Vector3(RotateObj.transform.eulerAngles.x, RotateObj.transform.eulerAngles.y, (0f - angle) / Mathf.PI * 180f);
		if (step > 60f && !Gugugu)
		{
			MainScr.audioHandler.PlayOneShot(source, sfx2, AudioHandler.AudioType.SFX, false, true, 0f);
			Gugugu = true;
		}
		// Three seconds after the first hit, shrinks the radius to zero over 120 ticks; despawn
		// also blocks further hits.
		if (step2 > 180f && !despawn)
		{
			new Tween("elastic", finalRadius, 0f, 120, -5f, 0f, delegate(float v, float t)
			{
				radius = v;
			}, delegate
			{
			});
			despawn = true;
		}
	}
}
