/*
 * A breakable vine: once an active player attack touches it, it turns off its own collider,
 * removes its mesh and can release a hanging object. Start caches the VineObject and collider on
 * AffectedObj. Break gives that object gravity, a small starting fall speed and a shake, moves one
 * dust effect onto it, frees a second dust effect, shakes the camera and plays a sound. The broken
 * flag keeps Break's effects to a single run.
 */
using UnityEngine;

public class Vine : MonoBehaviour
{
    public GameObject MeshObj;
    public GameObject AffectedObj;
    public GameObject DustParticle;
    public GameObject AffectedDustParticle;
    bool broken;
    float step;
    AudioSource source;
    VineObject vo;
    BoxCollider vobc;
    BoxCollider bc;

    // Use this for initialization
    void Start()
    {
        source = GetComponent<AudioSource>();
        bc = GetComponent<BoxCollider>();
        if (AffectedObj != null)
        {
            vo = AffectedObj.GetComponent<VineObject>();
            vobc = AffectedObj.GetComponent<BoxCollider>();
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Only colliders carrying PlayerDamage count, and only while that component is both marked
        // active and enabled.
        if (other.GetComponent<PlayerDamage>())
        {
            PlayerDamage dmg = other.GetComponent<PlayerDamage>();
            if (dmg.active == true && dmg.enabled != false)
            {
                Break();
            }
        }
    }

    /// <summary>
    /// Public so other code can break the vine directly; any call after the first does nothing.
    /// </summary>
    public void Break()
    {
        if (!broken)
        {
            bc.enabled = false;
            Destroy(MeshObj.gameObject);
            if (AffectedObj != null)
            {
                // vo is cached in Start only when AffectedObj was set, which matches this null
                // check.
                vo.gravity = true;
                vo.gravityPower = 0.01f;
                vo.shakeTimer = 5;
                AffectedDustParticle.transform.gameObject.SetActive(true);
                // Parenting the dust to the falling object and zeroing its local position makes it
                // travel down with that object.
                AffectedDustParticle.transform.parent = AffectedObj.transform;
                AffectedDustParticle.transform.localPosition = Vector3.zero;
                AffectedDustParticle.GetComponent<ParticleSystem>().Play();
                
            }
            if (DustParticle)
            {
                DustParticle.transform.gameObject.SetActive(true);
                // Detaching this dust makes it a root object, so it stays where it is in the
                // world.
                DustParticle.transform.parent = null;
                
            }
            CameraScript.shakeScreen(20, 20);
            MainScr.audioHandler.Play(source, AudioHandler.AudioType.SFX);
            
            broken = true;
        }
    }
}
