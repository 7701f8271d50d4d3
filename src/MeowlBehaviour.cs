/*
 * Drives a perched creature that waits for the player to come near, then opens its wings, cries
 * once, flies off and removes itself. FixedUpdate advances it only when the game is not globally
 * paused and Stationary is off. MeowlUpdate uses step as a polling timer before takeoff and as a
 * clock after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MeowlBehaviour : MonoBehaviour
{
    private float step;
    private Vector3 moveDirection = Vector3.zero;
    private Vector3 dist;

    private Vector3 flightDirection = Vector3.zero;
    private float flightVelocity;
    private float flightAcceleration = 0.005f;
    private float maxVelocity = 0.1f;

    private bool Meow;
    private bool sound;

    public bool Stationary;

    public GameObject WingsClosed;
    public GameObject WingsOpen;
    public GameObject Particles;

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused() && !Stationary)
        {
            MeowlUpdate();
        }
    }

    void MeowlUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so step gains 60 per second of
        // game time.
        step = step + (60f * Time.deltaTime);

        //this is the behaviour logic.
        if (step > 15f)
        {
            dist = transform.position - Platformer3D.Platformer3DCurrentPos;
            dist.z = 0;

            // Only the X/Y gap counts because z was zeroed, and 49 is 7 squared, so takeoff needs
            // the player within 7 units.
            if (dist.sqrMagnitude < 49f && !Meow)
            {
                GetComponent<Animator>().SetBool("Flying", true);
                WingsOpen.transform.gameObject.SetActive(true);
                Particles.transform.gameObject.SetActive(true);
                WingsClosed.transform.gameObject.SetActive(false);
                // The random boost changes how soon after takeoff the cry at 60 plays.
                step = step + Random.Range(2f, 40f);
                Meow = true;
            }

            if (!Meow)
            {
                // Without takeoff the counter restarts, so the proximity check runs about every
                // quarter second.
                step = 0;
            }
        }

        if (step > 60f)
        {
            if (!sound)
            {
                AudioSource source = GetComponent<AudioSource>();
                source.pitch = Random.Range(0.9f, 1f);
                MainScr.audioHandler.PlayOneShot(source, source.clip, AudioHandler.AudioType.SFX, false, true, 0f);
                sound = true;
            }
        }

        if (step > 600f)
        {
            Destroy(this.gameObject);
        }

        if (Meow)
        {
            flightDirection = Vector3.Normalize(transform.forward - transform.up);
            // Speed rises by 0.005 per sixtieth of a second and reaches the 0.1 cap after 20 such
            // ticks. The move is applied per call, not scaled by time.
            flightVelocity = Mathf.MoveTowards(flightVelocity, maxVelocity, Time.deltaTime * 60 * flightAcceleration);
            moveDirection = flightDirection * flightVelocity;
            transform.position += moveDirection;
        }
    }
}
