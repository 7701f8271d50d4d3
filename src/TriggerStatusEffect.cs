/*
 * While the player stands in this volume, it adds time to the shared StatusEffect entry of its
 * type in Platformer3D.status_thresholds and applies the effect once that time reaches
 * Platformer3D.status_threshold. After lifeTime unpaused seconds, the collider and updates shut
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerStatusEffect : MonoBehaviour 
{
	public StatusEffectType type;
	public float duration = 1;

	public float lifeTime = 3;
	bool sfxCheck;

	public float step;

	private BoxCollider bc;
	void Start()
	{
		bc = GetComponent<BoxCollider> ();	
	}

	void FixedUpdate()
	{
		if (MainScr.isGlobalPaused () == false)
		{
			step += 1.0f * Time.deltaTime;
			if (step > lifeTime)
			{
				bc.enabled = false;
				enabled = false;
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject == MainScr.PlayerObj && MainScr.isGlobalPaused () == false)
		{
			List<StatusEffect> effects = Platformer3D.status_thresholds;
			StatusEffect e = effects.Find (x => x.type == type);

			if (e == null)
			{
				// The first contact for an unlisted type creates its entry at 0, so later frames
				// find and extend it.
				e = new StatusEffect(type, 0);
				effects.Add (e);
			}
			
			e.active = 1.0f;
			e.duration += Time.deltaTime;

			if (e.duration >= Platformer3D.status_threshold) 
			{
				if (sfxCheck == false)
				{
					sfxCheck = true;
				}
				Platformer3D.ApplyStatusEffect (type, duration);
			}
		}
	}
}
