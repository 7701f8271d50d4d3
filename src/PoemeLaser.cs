/*
 * Moves a beam object from initPos toward finalPos after a delay, then shuts it down. Reaching
 * finalPos, or touching the player when ZeroSpeedOnTouch is set, starts a short countdown. At the
 * end of it DestroySelf hides the sprite, stops particle emission, shows the hit effects and
 * disables the collider, while the GameObject itself stays in the scene. All counting stops while
 * the game is globally paused.
 */
using UnityEngine;
public class PoemeLaser : MonoBehaviour
{
    public float delay;
    public float moveSpd;
    public Vector3 initPos;
    public Vector3 finalPos;

    bool Destroy;
    float DestroyStep;
    bool DestroyCheck;

    public ParticleSystem[] VisFx;
    public SpriteRenderer Spr;
    public GameObject[] HitFx;
    public bool HitSomething;

    BoxCollider bc;

    public bool ZeroSpeedOnTouch = true;

    float step;
    void Awake()
    {
        bc = GetComponent<BoxCollider>();
    }
    void Start()
    {
        transform.position = initPos;
    }
    void DestroySelf()
    {
        if (Spr != null)
        {
            Spr.enabled = false;
        }
        for (int i = 0; i < VisFx.Length; i++)
        {
            if (VisFx[i] != null)
            {
                VisFx[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
        }
        for (int i = 0; i < HitFx.Length; i++)
        {
            if (HitFx[i] != null)
            {
                HitFx[i].transform.gameObject.SetActive(true);
            }
        }
        bc.enabled = false;

    }

    /// <summary>
    /// HitSomething is set on the first player contact even when ZeroSpeedOnTouch is false, and in
    /// that case the laser keeps moving.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<PlayerScr>() && !HitSomething)
        {
            if (ZeroSpeedOnTouch)
            {
                Destroy = true;
                moveSpd = 0;
            }
            HitSomething = true;
        }
    }
    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            // step and DestroyStep count in 1/60-second units, so a delay of 30 means half a
            // second, and shutdown follows just over 2/60 s after Destroy is set.
            step += 60f * Time.deltaTime;
            if (step > delay)
            {
                transform.position = Vector3.MoveTowards(transform.position, finalPos, moveSpd * 60f * Time.deltaTime);
            }
            if (transform.position == finalPos)
            {
                Destroy = true;
            }
            if (Destroy)
            {
                DestroyStep += 60f * Time.deltaTime;
            }
            if (DestroyStep > 2 && !DestroyCheck)
            {
                DestroySelf();
                DestroyCheck = true;
            }
        }
    }
}
