/*
 * Breakable box with hit points. OnTriggerStay takes a flat hit from player or enemy damage, which
 * plays sounds, spawns hit effects and starts a model shake, while fire contact or a dodging
 * player zero the hit points outright. FixedUpdate animates the shake and calls Break once hit
 * points reach zero; Break hides the box, releases its particles and destroys the object.
 * InstancesHit lets each attacker object hurt the box only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyableObject : MonoBehaviour
{
    //used to destroy the boxes//
    public bool destroyOnAwake = false;
    public bool destroyableByEnemy = false;
    public bool destroyableByRolling = false;
    public bool destroyableByFire = false;

    public GameObject DustParticle;
    public GameObject ExplosionObj;
    public ParticleSystem[] DestructionParticle;
    public bool broken = false;
    public float step = 0.1f;

    public GameObject ModelObj;
    public GameObject DestructionFXs;
    public Vector2 ModelObjInitPos;

    // Make box shake when damage//
    public float shake_time = 0f;
    public float shake_intensity = 0.25f;
    private float shake_max = 0f;

    //box health
    public bool destroyable = true;
    public bool destroyableByPlayer = true;
    public float max_hp = 100f;
    public float hp = 0f;
    public float hp2 = 0f;
    //Final Death
    bool SpawnedFinalDeathFX = false;

    //hit boxes to make box take damage only once
    protected List<GameObject> InstancesHit;

    public AudioSource source;
    public AudioClip hurt_sfx;
    public AudioClip hit_sfx;
    public AudioClip counterhit_sfx;
    public AudioClip death_sfx;
    public AudioClip death_sfx2;

    //effect
    public GameObject HitFxPrefab;
    public GameObject DeathFxPrefab;
    public GameObject soundPrefab;

    public Vector3 EffectOffset = new Vector3(0, 1, 0);

    GameObject HitFxInstance;
    public GameObject soundInstance;

    public float PhysDefense = 10;
    public float MagDefense = 10;

    public BoxCollider bc;
    public Renderer r;

    /// <summary>
    /// Break runs before bc and r are fetched, so with destroyOnAwake it relies on inspector
    /// values; Destroy is deferred to the end of the frame, so the rest of Start still runs.
    /// </summary>
    protected virtual void Start()
    {
        if (destroyOnAwake)
            Break();

        bc = GetComponent<BoxCollider>();
        r = GetComponent<Renderer>();

        // Overwrites any serialized hp before the first FixedUpdate check.
        hp = max_hp;

        if (ModelObj != null)
            ModelObjInitPos = ModelObj.transform.localPosition;

        InstancesHit = new List<GameObject>();
        source = GetComponent<AudioSource>();

        if (!destroyable)
            bc.enabled = false;
    }

    public void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            // While shaking, each axis gets a random offset in [0, k - k/2], i.e. 0 to 0.05 with k
            // = 0.1, added to the rest position.
            float k = 0.1f;

            if (shake_time > 0)
            {
                if (ModelObj != null)
                    ModelObj.transform.localPosition = new Vector2(
                            ModelObjInitPos.x + Random.Range(0f, Mathf.Min(k, 666f) - Mathf.Min(k, 666f) / 2),
                            ModelObjInitPos.y + Random.Range(0f, Mathf.Min(k, 666f) - Mathf.Min(k, 666f) / 2));
            }
            else
            {
                // Once the shake ends, the model snaps back to its rest x and y and keeps its
                // current z.
                if (ModelObj != null)
                    ModelObj.transform.localPosition = new Vector3(ModelObjInitPos.x, ModelObjInitPos.y, ModelObj.transform.localPosition.z);
                shake_time = 0f;
                k = 0f;
            }

            // Inside FixedUpdate Time.deltaTime is the fixed step, so with a 0.02 s step a shake
            // of 35 drops by 1.2 per step and lasts about 30 steps.
            if (shake_time > 0)
                shake_time = Mathf.MoveTowards(shake_time, 0, 60 * Time.deltaTime);
        }

        // This check also runs while paused, so zeroed hit points still lead to Break.
        if (hp <= 0)
            Break();
    }

    protected virtual void OnTriggerStay(Collider other)
    {
        // The explosion object is detached so it outlives the box; zeroing hp leaves the actual
        // Break to FixedUpdate.
        if (destroyableByFire && other.GetComponent<Flamable>())
        {
            ExplosionObj.transform.gameObject.SetActive(true);
            ExplosionObj.transform.parent = null;
            hp = 0;
        }

        if (destroyableByRolling && other.GetComponent<Platformer3D>() && other.GetComponent<Platformer3D>().dodge > 0)
        {
            hp = 0;
        }

        EnemyDamage ed = other.GetComponent<EnemyDamage>();
        PlayerDamage pd = other.GetComponent<PlayerDamage>();

        // Player Hits

        if (pd != null && !InstancesHit.Contains(other.gameObject) && destroyableByPlayer
            && destroyable && !broken && pd.active && pd.enabled && !MainScr.isGlobalPaused())
        {
            MainScr.audioHandler.PlayOneShot(source, hit_sfx, AudioHandler.AudioType.SFX,
                false, true, 0f);

            // A flat 100 damage, so with the default max_hp of 100 a single hit empties the hit
            // points.
            float damage = 100;

            hp -= damage;
            shake_time = 35;

            // Only the horizontal sign is kept, so the effect is yawed 90 or -90 degrees, or 0
            // when the attacker is exactly above.
            Vector3 dir = (transform.position - pd.transform.position);
            dir.y = 0;
            dir.z = 0;
            dir.Normalize();

            if (pd.specialProperty != PlayerDamage.Property.EnemySpike)
            {
                HitFxInstance = Instantiate(HitFxPrefab) as GameObject;
                HitFxInstance.transform.position = transform.position + EffectOffset;
                HitFxInstance.transform.rotation = Quaternion.Euler(0, 90 * dir.x, 0);
                HitFxInstance.GetComponent<HitFXSpawner>().DespawnBlood = true;

                if (other.GetComponent<PlayerArrow>())
                    HitFxInstance.GetComponent<HitFXSpawner>().CutFx = false;
            }

            if (hp <= 0)
            {
                // The death sound plays on a separately spawned object, because this object and
                // its AudioSource are destroyed by Break on the next FixedUpdate.
                soundInstance = Instantiate(soundPrefab) as GameObject;
                soundInstance.transform.position = transform.position;
                MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx2, AudioHandler.AudioType.SFX,
                    false, true, 0f);

                // A finishing hit shakes the camera harder (15) than a non-lethal one (10).
                CameraScript.shakeScreen(15, 40, 0, 30);
            }
            else
                CameraScript.shakeScreen(10, 40, 0, 30);

            // Parent, collider object and every child are recorded so other colliders on the same
            // attacker cannot score a second hit.
            if (other.transform.parent != null)
                AddHit(other.transform.parent.gameObject);
            AddHit(other.transform.gameObject);
            for (int i = 0; i < other.transform.childCount; i++)
                if (other.transform.GetChild(i).gameObject != null)
                    AddHit(other.transform.GetChild(i).gameObject);
            CleanUpHits();
        }

        // Enemy Hits
        if (ed != null && !InstancesHit.Contains(other.gameObject) && destroyableByEnemy
            && destroyable && ed.active && ed.enabled && !MainScr.isGlobalPaused())
        {
            // Enemy hits follow the player path but skip the broken check and hit effects, and
            // record only the colliding object.
            MainScr.audioHandler.PlayOneShot(source, hit_sfx, AudioHandler.AudioType.SFX,
                false, true, 0f);

            float damage = 100;

            hp -= damage;
            shake_time = 35;

            if (hp <= 0)
            {
                soundInstance = Instantiate(soundPrefab) as GameObject;
                soundInstance.transform.position = transform.position;
                MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx2, AudioHandler.AudioType.SFX,
                    false, true, 0f);

                CameraScript.shakeScreen(15, 40, 0, 30);
            }
            else
                CameraScript.shakeScreen(10, 40, 0, 30);

            AddHit(other.transform.gameObject);
            CleanUpHits();
        }
    }

    protected virtual void Break()
    {
        if (r)
            r.enabled = false;

        if (bc)
            bc.enabled = false;

        // GetChild(0) requires at least one child, or this line throws.
        if (transform.GetChild(0).GetComponent<BoxCollider>())
            transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;

        // Particles are unparented before Destroy so they keep playing after the box is gone.
        if (DustParticle)
        {
            DustParticle.transform.gameObject.SetActive(true);
            DustParticle.transform.parent = null;
        }

        for (int i = 0; i < DestructionParticle.Length; i++)
        {
            DestructionParticle[i].Play();
            DestructionParticle[i].transform.parent = null;
        }

        Destroy(gameObject);
    }

    protected void AddHit(GameObject hit)
    {
        // Duplicates are skipped, so each object appears at most once.
        if (!InstancesHit.Contains(hit))
            InstancesHit.Add(hit);
    }
    protected void CleanUpHits()
    {
        // Walks backwards so RemoveAt does not shift unvisited elements; == null also matches
        // destroyed Unity objects.
        for (int i = InstancesHit.Count - 1; i >= 0; i--)
        {
            GameObject element = InstancesHit[i];
            if (element == null)
                InstancesHit.RemoveAt(i);
        }
    }
}
