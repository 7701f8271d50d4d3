/*
 * A destructible egg that shakes and then hatches once the player comes near, or breaks early when
 * its hp runs out. Start caches its world position and the local positions of the three models.
 * FixedUpdate turns on a latched active flag based on the player's distance, jitters the models
 * around their cached positions and counts toward the hatch. Hatching and Break both show
 * BrokenEggs, detach it so it stays in the scene, and destroy the egg.
 */
using UnityEngine;

public class CurseEgg : DestroyableObject
{
    public GameObject ModelObj2;
    public GameObject ModelObj3;
    Vector3 ModelObj1InitPos;
    Vector3 ModelObj2InitPos;
    Vector3 ModelObj3InitPos;
    public GameObject BrokenEggs;
    public GameObject EggInitPos;
    public GameObject AOEPrefab;
    GameObject AOEInstance;
    bool active;
    Vector3 dist;
    Vector3 _pos;

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
        // _pos is read only here, so the proximity test always measures from the starting
        // position.
        _pos = this.transform.position;
        // The jitter adds offsets to these cached values, not to the current position, so the
        // models never drift over time.
        ModelObj1InitPos = ModelObj.transform.localPosition;
        ModelObj2InitPos = ModelObj2.transform.localPosition;
        ModelObj3InitPos = ModelObj3.transform.localPosition;
    }
	
	public void FixedUpdate ()
    {
        if(!MainScr.isGlobalPaused())
        {
            float distx = _pos.x - Platformer3D.Platformer3DCurrentPos.x;
            float disty = _pos.y - Platformer3D.Platformer3DCurrentPos.y;

            dist.x = distx;
            dist.y = disty;
            // Only x and y count; z is zeroed so depth does not affect the trigger.
            dist.z = 0;

            // 16 is the squared radius, so the egg triggers within 4 units; for example, dx=3 and
            // dy=2 give 13, which activates it.
            if (dist.sqrMagnitude < 16f)
            {
                active = true;
            }

            // active is never cleared, so once triggered the egg hatches even if the player walks
            // away.
            if (active == true)
            {
                float offsetMax = 0.1f;
                // Each offset is Random.Range(0, 0.1 - 0.05), so x and y shift by 0 to 0.05 on
                // each physics step.
                ModelObj.transform.localPosition = new Vector3(ModelObj1InitPos.x + Random.Range(0, Mathf.Min(offsetMax, 666f) - Mathf.Min(offsetMax, 666f) / 2), ModelObj1InitPos.y + Random.Range(0, Mathf.Min(offsetMax, 666f) - Mathf.Min(offsetMax, 666f) / 2), ModelObj1InitPos.z);
                ModelObj2.transform.localPosition = new Vector3(ModelObj2InitPos.x + Random.Range(0, Mathf.Min(offsetMax, 666f) - Mathf.Min(offsetMax, 666f) / 2), ModelObj2InitPos.y + Random.Range(0, Mathf.Min(offsetMax, 666f) - Mathf.Min(offsetMax, 666f) / 2), ModelObj2InitPos.z);
                ModelObj3.transform.localPosition = new Vector3(ModelObj3InitPos.x + Random.Range(0, Mathf.Min(offsetMax, 666f) - Mathf.Min(offsetMax, 666f) / 2), ModelObj3InitPos.y + Random.Range(0, Mathf.Min(offsetMax, 666f) - Mathf.Min(offsetMax, 666f) / 2), ModelObj3InitPos.z);
                // step is inherited; at 60 per second of physics time it passes 120 after about
                // two seconds.
                step += 60f * Time.deltaTime;
                if (step > 120f)
                {
                    CameraScript.shakeScreen(40f, 9, 0, 30f);
                    AOEInstance = Instantiate(AOEPrefab);
                    AOEInstance.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 1, this.transform.position.z);
                    BrokenEggs.transform.gameObject.SetActive(true);
                    // Unparenting keeps BrokenEggs in the scene after Destroy removes this object.
                    BrokenEggs.transform.parent = null;
                    Destroy(this.gameObject);
                }
            }

            if (hp <= 0f)
            {
                Break();
            }
        }
    }

    protected override void Break()
    {
        // The broken flag stops a second run, since FixedUpdate calls Break on every step while hp
        // is at or below zero.
        if (!broken)
        {
            if (r)
            {
                r.enabled = false;
            }
            if (bc)
            {
                bc.enabled = false;
            }
            // GetChild(0) needs at least one child, or it throws.
            if (transform.GetChild(0).GetComponent<BoxCollider>())
            {
                transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
            }
            if (DustParticle)
            {
                DustParticle.transform.gameObject.SetActive(true);
                // Detached, like the particles below, so the effects finish playing after the egg
                // is destroyed.
                DustParticle.transform.parent = null;
            }
            for (int i = 0; i < DestructionParticle.Length; i++)
            {
                if (DestructionParticle[i] != null)
                {
                    DestructionParticle[i].Play();
                    DestructionParticle[i].transform.parent = null;
                }
            }
            MainScr.audioHandler.Play(source, AudioHandler.AudioType.SFX);
            BrokenEggs.transform.gameObject.SetActive(true);
            BrokenEggs.transform.parent = null;
            Destroy(this.gameObject);
            broken = true;
        }
    }
}
