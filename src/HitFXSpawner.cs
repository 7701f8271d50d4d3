/*
 * Plays a one-shot hit effect. On its first fixed step it fires each particle system at this
 * object's position and rotation and detaches a light sprite; on a death hit it also fires the
 * death systems and the death light. A check flag keeps the burst from repeating, and DespawnBlood
 * swaps two of the systems for notBlood.
 */
using UnityEngine;

public class HitFXSpawner : MonoBehaviour {
	public ParticleSystem[] p;
    public ParticleSystem[] deathp;
    public GameObject HitLightSprite;
    public GameObject DeathLightSprite;
    public ParticleSystem notBlood;
    public bool DespawnBlood = false;
    public bool DeathHit = false;
    private float step = 0;
    private Vector3 HitFxForward;

    public bool CutFx = true;

    private bool check = false;

    void FixedUpdate ()
    {
        // In FixedUpdate, deltaTime is the fixed step, so at the default 0.02 s step gains 1.2 and
        // passes 1 on the first call.
        step += 1 * Time.deltaTime * 60;
        if (step > 1.0f)
        {
				if (!check) {
					for (int i = 0; i < p.Length; i++)
					{
                        if (p[i] != null)
                        {
                            p[i].Play();
                            p[i].transform.position = transform.position;
                            p[i].transform.rotation = transform.rotation;
                        }
					}

                    if(p[3] != null) {
                        Quaternion rot = p[3].transform.localRotation;
                        Vector3 rot_angle = rot.eulerAngles;
                        // Systems 3 and 4 share one random pitch from -60 to 10 degrees, keeping
                        // p[3]'s other angles.
                        rot_angle.x = UnityEngine.Random.Range(-60f, 10f);
                        p[3].transform.localRotation = Quaternion.Euler(rot_angle);
                        p[4].transform.localRotation = Quaternion.Euler(rot_angle);
                    }

                    HitLightSprite.transform.gameObject.SetActive(true);
                    HitLightSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    // Unparenting lets the light stay where it was placed even if this object
                    // moves or is destroyed. Its world rotation is then reset to identity.
                    HitLightSprite.transform.parent = null;
                    HitLightSprite.transform.rotation = Quaternion.Euler(Vector3.zero);
                    

                    if (DeathHit)
                    {
                        for (int i = 0; i < p.Length - 2; i++)
                        {
                            if(deathp[i] != null) {
                                deathp[i].Play();
                                deathp[i].transform.position = transform.position;
                                deathp[i].transform.rotation = transform.rotation;
                            }
                        }
                        DeathLightSprite.transform.gameObject.SetActive(true);
                        DeathLightSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        DeathLightSprite.transform.parent = null;
                        DeathLightSprite.transform.rotation = Quaternion.Euler(Vector3.zero);
                    }
                    if (DespawnBlood)
                    {
                        // Systems 3 and 4 were started above in this same step, so they are
                        // stopped again and notBlood plays in their place.
                        p[3].Stop();
                        p[4].Stop();
                        notBlood.Play();
                    }
                    

					// Set last so the burst fires once per spawner, however long the spawner
					// lives.
					check = true;
					}
				}

	}

    void PlayNormalHit()
    {

    }

    void PlayDeathHit()
    {

    }
}
