/*
 * Makes a cell that reacts to the player's attack hitboxes. A breakable, unbroken cell shatters:
 * it swaps Before for After, plays effects, stores BreakFlag and disables its collider. An
 * unbreakable cell deflects the hit with a reflect effect. Both cases pause combat briefly, shake
 * the screen and rumble. InstancesHit records each hitting object, with its parent and children,
 * so one attack triggers only once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CellarCell : MonoBehaviour
{
	public int BreakFlag;
	public bool Persistent = true;
	public bool Breakable;
	private bool Broken;
	public GameObject Before;
	public GameObject After;
	public ParticleSystem ReflectFX;
	public ParticleSystem DestroyFX;
	public ParticleSystem DestroyFX2;
	public AudioClip sfx;
	public AudioClip sfx2;
	private AudioSource source;
	
	protected List<GameObject> InstancesHit;
	
	BoxCollider bc;
	
	// Use this for initialization
	void Start () 
	{
		bc = GetComponent<BoxCollider>();
		source = GetComponent<AudioSource>();
		InstancesHit = new List<GameObject>();;
		// A persistent cell whose flag is already set starts out broken; its collider stays
		// enabled, but Broken blocks a second break.
		if (Persistent && GameData.current.MomoEvent[BreakFlag] == 1)
		{
			Before.transform.gameObject.SetActive(false);
			After.transform.gameObject.SetActive(true);
			Broken = true;
		}
	}

	void OnTriggerStay(Collider other)
	{
		PlayerDamage p = other.GetComponent<PlayerDamage>();
		// Any hitbox already recorded is ignored for as long as it stays in the list.
		if (p != null && !InstancesHit.Contains(other.gameObject))
		{
			if (Breakable && !Broken)
			{
				MainScr.sys_combatpaused = 15f;
				CameraScript.shakeScreen(20f, 20f, 0, 30f);
				Controller.setRumble(0.55f, 0.55f, 0.2f, 0);
				DestroyFX.Play();
				DestroyFX2.Play();
				GameData.SetFlag(BreakFlag, 1);
				MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
				Before.transform.gameObject.SetActive(false);
				After.transform.gameObject.SetActive(true);
				bc.enabled = false;
				Broken = true;
			}else if (!Breakable)
			{
				MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
				ReflectFX.Play();
				MainScr.sys_combatpaused = 10f;
				CameraScript.shakeScreen(20f, 20f, 0, 30f);
				Controller.setRumble(0.55f, 0.55f, 0.2f, 0);
			}
			// The parent and all children are recorded as well, so other colliders belonging to
			// the same attack do not trigger again.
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

	protected void AddHit(GameObject hit)
	{
		if (!InstancesHit.Contains(hit))
		{
			InstancesHit.Add(hit);
		}
	}
	
	protected void CleanUpHits()
	{
		// Runs backwards so that RemoveAt does not shift entries that have not been checked yet.
		// Destroyed objects compare equal to null and are dropped.
		for (int i = InstancesHit.Count - 1; i >= 0; i--)
		{
			GameObject o = InstancesHit[i];
			if (o == null)
			{
				InstancesHit.RemoveAt(i);
			}
		}
	}
}
