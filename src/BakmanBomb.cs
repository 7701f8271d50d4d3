/*
 * A thrown bomb. Start computes a launch speed toward playerPos, and FixedUpdate moves it by hand
 * along a fading arc while spinning the model. The first trigger contact that is not an enemy or a
 * ghost platform either disarms it, when the other collider has PlayerDamage, or makes it explode,
 * spawning a damage object, a light and smoke. Both cases set destroy, which blocks any further
 * contact and makes the next FixedUpdate remove the bomb.
 */
using UnityEngine;

public class BakmanBomb : CommonEnemy
{
    [Header("BakmanBomb Stuff")]
    public Transform Model;
    public CommonEnemy enemy;
    public int DamageMultiplier;

    public Vector3 playerPos;
    public Vector3 power;
    public float powerReducer;
    private Vector3 moveDirection;
    public GameObject explosion_p;
    private GameObject explosion_i;
    public GameObject smokeP;
    public GameObject DisarmFX;
    private GameObject smokeI;
    private GameObject light_i;
    public GameObject explosionLight;

    private bool destroy;

    public AudioClip sfx;
    private GameObject soundInstance2;
    public GameObject soundPrefab2;

    private MainScr msc;

    public float facing = 1;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        Vector3 direction = transform.position - playerPos;
        direction.y = 0;
        // The flight time is fixed at one second, then powerReducer scales the whole launch speed.
        power = calculateBestThrowSpeed(transform.position, playerPos, 1);
        power *= powerReducer;

        msc = MainScr.MainObj.GetComponent<MainScr>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Enemies and ghost platforms are passed through, and the destroy flag means only one
        // contact is handled.
        if (!other.GetComponent<CommonEnemy>() &&
            !other.GetComponent<GhostPlatform>() &&
            !destroy)
        {
            if (other.GetComponent<PlayerDamage>())
            {
                if (enemy)
                    enemy.source.PlayOneShot(msc.generalSFX[10], MainScr.sfxVolume * MainScr.masterVolume);
                CameraScript.shakeScreen(10, 25);
                if (DisarmFX)
                {
                    DisarmFX.transform.gameObject.SetActive(true);
                    // Detaching DisarmFX lets the effect outlive the bomb, which is destroyed on
                    // the next FixedUpdate.
                    DisarmFX.transform.parent = null;
                }
            }
            else
            {
                // Shake only when within 25 units of the stored player position; comparing squared
                // lengths avoids a square root.
                if ((transform.position - playerPos).sqrMagnitude < 25f * 25f)
                {
                    CameraScript.shakeScreen(20, 15);
                }
                explosion_i = Instantiate(explosion_p);
                explosion_i.transform.position = transform.position;
                EnemyDamage p = explosion_i.GetComponent<EnemyDamage>();
                if (p && enemy)
                {
                    p.enemy = enemy;
                    // The explosion's damage is credited to the throwing enemy and scaled by the
                    // integer DamageMultiplier; a multiplier of 0 makes it deal no damage.
                    p.AttackDmg = p.AttackDmg * DamageMultiplier;
                }

                light_i = Instantiate(explosionLight);
                light_i.transform.position = transform.position;

                smokeI = Instantiate(smokeP);
                smokeI.transform.position = transform.position;
            }

            destroy = true;
        }
    }

    Vector3 calculateBestThrowSpeed(Vector3 origin, Vector3 target, float timeToTarget)
    {
        // calculate vectors
        Vector3 toTarget = target - origin;
        Vector3 toTargetXZ = toTarget;
        toTargetXZ.y = 0;

        // calculate xz and y
        float y = toTarget.y;
        float xz = toTargetXZ.magnitude;
        // Horizontal reach is capped at 6: with a target 10 units away at the same height and t =
        // 1, v0xz is 6 and v0y is 0.5 × 9.81 ≈ 4.9 under default gravity.
        xz = Mathf.Clamp(xz, 0, 6);

        // calculate starting speeds for xz and y. Physics forumulase deltaX = v0 * t + 1/2 * a * t * t
        // where a is "-gravity" but only on the y plane, and a is 0 in xz plane.
        // so xz = v0xz * t + 1/2 * 0 * t * t
        // and y = v0y * t + 1/2 * -gravity * t * t
        float t = timeToTarget;
        float v0y = y / t + 0.5f * Physics.gravity.magnitude * t;
        float v0xz = xz / t;

        // create result vector for calculated starting speeds
        Vector3 result = new Vector3(v0xz, v0y, v0xz);

        return result;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (destroy)
        {
            // Destroy takes effect at the end of the frame, so the rest of this method still runs
            // once.
            Destroy(gameObject);
        }

        // subtle gravity force over time
        gravity = 0.0025f;

        if (!MainScr.isGlobalPaused())
        {
            if (Model != null)
                Model.transform.Rotate(Vector3.right * 2 * Time.deltaTime * 60 * (-1), Space.World);
            else
                transform.Rotate(Vector3.right * 2 * Time.deltaTime * 60 * (-1), Space.World);

            // apply gravity force
            moveDirection.x += power.x * facing * Time.deltaTime * 60;
            moveDirection.y += (power.y - gravity) * Time.deltaTime * 60;

            // apply position value
            transform.position += moveDirection;

            // decrement power force over time
            power = Vector3.Lerp(power, Vector3.zero, 12 * Time.deltaTime);
        }
    }
}
