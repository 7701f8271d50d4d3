/*
 * Drops an object straight down once gravity is switched on, and lands it on the first layer-14
 * collider below. On each physics tick a box cast probes 0.5 units down. With no hit, the fall
 * speed ramps toward 0.4 per tick while x and z stay at their starting values. On the first hit it
 * plays a sound, dust and screen shake, can round its position up, and stops falling. Separately,
 * while shakeTimer is positive the child model jitters around its rest position. OnDrawGizmos
 * draws the cast in the editor.
 */
using UnityEngine;

public class VineObject : MonoBehaviour
{
    public GameObject ModelObj;
    public ParticleSystem landingDust;
    public bool gravity;
    public float gravityPower;
    /// <summary>
    /// Cap on the distance fallen per tick, in world units, approached through MoveTowards.
    /// </summary>
    float maxSpeed = 0.4f;
    Vector3 hit_target_pos;
    GameObject hit_target;
    Vector3 initPos;
    Vector3 ModelObjInitPos;
    BoxCollider c;
    public bool landed;
    public float shakeTimer;
    float shake_max;
    public bool RoundPositionOnLand = true;
    bool m_HitDetect;
    RaycastHit m_Hit;
    /// <summary>
    /// Length of the downward box cast; the gizmo also draws this length when nothing is hit.
    /// </summary>
    float distance = 0.5f;

    AudioSource source;
    public AudioClip sfx;

    // Use this for initialization
    void Start()
    {
        initPos = transform.position;
        // Stored so the shake offsets are always applied relative to the model's rest position.
        ModelObjInitPos = ModelObj.transform.localPosition;
        c = GetComponent<BoxCollider>();
        source = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if (gravity)
        {
            // The half extents are the scaled collider size divided by four, so the probe box is
            // half the collider's size on each axis.
            m_HitDetect = Physics.BoxCast(transform.position, Vector3.Scale(c.size, transform.localScale) / 4, -Vector3.up, out m_Hit, transform.rotation, distance, 1 << 14);
            
            if(m_HitDetect == false)
            {
                //Fall
                gravityPower = Mathf.MoveTowards(gravityPower, maxSpeed, 0.29999998f * Time.deltaTime);
                // Speed rises by 0.3 per second until it reaches 0.4, so from Vine's starting 0.01
                // the cap is reached after about 1.3 seconds. x and z are pinned to initPos, so
                // only y changes.
                transform.position = new Vector3(initPos.x, transform.position.y - gravityPower, initPos.z);
            }
            else
            {
                //Land
                if (!landed)
                {
                    // The landed flag runs these landing effects once; if gravity is turned on
                    // again later, a hit skips this block and leaves gravity on.
                    MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
                    CameraScript.shakeScreen(10, 20);
                    landingDust.Play();
                    // Detaching the dust and resetting its scale to 1 stops it from inheriting the
                    // object's transform.
                    landingDust.transform.parent = null;
                    landingDust.transform.localScale = new Vector3(1, 1, 1);
                    // A longer shake (10) than the 5 that Vine sets when it releases the object.
                    shakeTimer = 10;
                    if(RoundPositionOnLand)
                    {
                        // Ceil moves x and y up to the next whole number: 2.3 becomes 3 and -2.7
                        // becomes -2, while z is left unchanged.
                        transform.position = new Vector3(Mathf.Ceil(transform.position.x), Mathf.Ceil(transform.position.y), transform.position.z);
                    }
                    gravity = false;
                    landed = true;
                }
            }
        }

        //Shake
        if (shakeTimer > 0)
        {
            // Counts down in 60-per-second ticks, so a value of 10 lasts about a sixth of a
            // second.
            shakeTimer -= 1 * (60 * Time.deltaTime);
            shake_max = 0.05f;
        }
        else
        {
            shake_max = 0;
        }
        // Each axis gets Random.Range(0, shake_max − shake_max/2). With shake_max at 0.05 that is
        // 0 to 0.025 on x and y; with 0 the model sits exactly at rest.
        ModelObj.transform.localPosition = new Vector3(ModelObjInitPos.x + UnityEngine.Random.Range(0, Mathf.Min(shake_max, 666) - Mathf.Min(shake_max, 666) / 2), ModelObjInitPos.y + UnityEngine.Random.Range(0, Mathf.Min(shake_max, 666) - Mathf.Min(shake_max, 666) / 2), ModelObjInitPos.z);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // c is assigned only in Start, so in edit mode the gizmo is skipped.
        if(c)
        {
            if (m_HitDetect)
            {
                    Gizmos.DrawRay(transform.position, -Vector3.up * m_Hit.distance);
                    Gizmos.DrawWireCube(transform.position - Vector3.up * m_Hit.distance, Vector3.Scale(c.size, transform.localScale));

            }
            else
            {
                    Gizmos.DrawRay(transform.position, -Vector3.up * distance);
                    Gizmos.DrawWireCube(transform.position - Vector3.up * distance, Vector3.Scale(c.size, transform.localScale));
            }
        }
    }
}
