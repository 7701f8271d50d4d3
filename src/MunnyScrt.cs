/*
 * A collectible pickup spawns with a random spin and a small drift that slows over time. Once its
 * step counter passes 60, it collects itself: it hides, turns off its collider, plays a sound and
 * a particle burst, and destroys itself about three seconds later. It takes MainScr.PlayerObj as
 * its target and MainScr.audioHandler for sound, and counts roughly one unit per frame at 60 Hz.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MunnyScrt : MonoBehaviour {
    public ParticleSystem visFx1;
    public ParticleSystem visFx2;
    public ParticleSystem getFx;
    private float amount;
    public GameObject target;
    private Vector3 MyPos;
    private float munnyspd = 5f;
    private float munnyspd2 = 7f;
    private float step;
    public bool canBeTouched = false;
    private int touched = 0;
    private float touched_step;
    private float power;
    private AudioSource source;
    public AudioClip testsnd;
    public Material Munny;
    public Material GoldenMunny;
    private Vector3 rdm_dir;
    private BoxCollider bc;

    void Start ()
    {
        bc = GetComponent<BoxCollider> ();
        // step starts between -29 and 0, so each coin reaches the 60 threshold at a slightly
        // different time.
        step -= Mathf.Floor (UnityEngine.Random.Range (0, 30));
        transform.Rotate (Vector3.forward * UnityEngine.Random.Range (0, 360));
        // The integer Range excludes 20, so one roll in 20 gives a golden coin worth 10 instead of
        // 1.
        int chance = UnityEngine.Random.Range (0, 20);
        if (chance == 2) {
            amount = 10f;
            GetComponent<MeshRenderer> ().material = GoldenMunny;
        } else
            amount = 1;
        
        float magnitude = 0.01f;
        rdm_dir = new Vector3 (UnityEngine.Random.Range (-magnitude, magnitude), UnityEngine.Random.Range (-magnitude, magnitude), UnityEngine.Random.Range (-magnitude, magnitude));
        target = MainScr.PlayerObj;
        source = GetComponent<AudioSource> ();
        visFx1.Play ();
        visFx2.Play ();
    }

    void FixedUpdate()
    {
        if (target == null) 
        {
            target = MainScr.PlayerObj;
        }
        
        if (touched == 1) 
        {
            touched_step += 60f * Time.deltaTime;
        }

        // touched_step grows only after collection, and at 60 × deltaTime per tick, 180 is about
        // three seconds at 60 Hz.
        if (touched_step > 180f) 
        {
            Destroy (gameObject);
        }

        transform.Rotate (Vector3.forward * step / 50f * 60 * Time.deltaTime);
        transform.Rotate (Vector3.left * step / 50f * 60 * Time.deltaTime);

        step += 60f * Time.deltaTime;
        float slowDown = 60f;

        if (step < slowDown) 
        {
            munnyspd = Mathf.Lerp (munnyspd, 0.002f, 30 * Time.deltaTime);
            MyPos = Vector3.MoveTowards (transform.position, transform.position + rdm_dir, munnyspd * 60 * Time.deltaTime);
            transform.position = new Vector3 (MyPos.x, MyPos.y, MyPos.z);
        }
        
        // This branch runs once, because setting canBeTouched stops it from repeating. Setting
        // touched to 1 starts the destroy timer and also blocks the homing branch below.
        if (step > slowDown && !canBeTouched) {
            touched = 1;
            bc.enabled = false;
            source.pitch = UnityEngine.Random.Range (0.975f, 1f);
            MainScr.audioHandler.PlayOneShot (source, testsnd, AudioHandler.AudioType.SFX, false, true);
            getFx.Play ();
            GetComponent<MeshRenderer> ().enabled = false;
            canBeTouched = true;
        } else if (step > slowDown && touched == 0) {
            // Homing runs only if canBeTouched is already true while touched is still 0, and the y
            // + 1 lifts the coin above the target's origin.
            MyPos = Vector3.Lerp (transform.position, target.transform.position, munnyspd2 * 60 * Time.deltaTime);
            transform.position = new Vector3 (MyPos.x, MyPos.y + 1, MyPos.z);
        }

        // Z is pinned to -113 every tick, whatever the drift or homing did.
        transform.position = new Vector3 (transform.position.x, transform.position.y, -113f);
    }
}
