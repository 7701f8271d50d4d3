/*
 * A thrown coin that flies in a rising arc, then is either disarmed by a player hit or explodes on
 * anything else. Start sets its push from facing. FixedUpdate adds that push minus gravity to an
 * accumulated movement each tick and decays the push. OnTriggerEnter ends the coin once.
 */
using UnityEngine;

public class FrikkaCoin : MonoBehaviour
{
    public GameObject modelObj;
    public GameObject explosionObj;
    public GameObject DisarmFX;
    public CommonEnemy enemy;
    public Vector3 power;
    public float powerReducer;
    Vector3 moveDirection;
    bool destroy = false;
    public float gravity;

    public AudioClip sfx;
    private GameObject soundInstance2;
    public GameObject soundPrefab2;

    public float facing;

    MainScr msc;

    void Awake()
    {
        Vector3 ea = new Vector3(0, 90, 0);

        transform.rotation = Quaternion.Euler(ea);
    }

    void Start()
    {
        // Start runs after the thrower has set facing, so the sign of x follows the throw. It also
        // overrides any inspector value of power.
        power = new Vector3(0.005f * facing, 0.02f, 0);
        msc = MainScr.MainObj.GetComponent<MainScr>();
    }

    void OnTriggerEnter(Collider other)
    {
        // Enemies, including the thrower, are ignored. The destroy flag stops a second trigger in
        // the same frame from acting before Destroy takes effect.
        if (!other.GetComponent<CommonEnemy>())
        {
            if (!destroy)
            {
                if (other.GetComponent<PlayerDamage>())
                {
                    if (enemy)
                    {
                        enemy.source.PlayOneShot(msc.generalSFX[10], MainScr.sfxVolume * MainScr.masterVolume);
                    }
                    CameraScript.shakeScreen(10f, 25);

                    DisarmFX.transform.gameObject.SetActive(true);
                    // The effects are unparented so they survive the coin's Destroy.
                    DisarmFX.transform.parent = null;
                    DisarmFX.transform.localRotation = Quaternion.identity;
                }
                else
                {
                    CameraScript.shakeScreen(20f, 15);

                    explosionObj.SetActive(true);
                    explosionObj.GetComponent<EnemyDamage>().enemy = enemy;
                    explosionObj.transform.parent = null;
                }

                modelObj.SetActive(false);
                this.enabled = false;
                destroy = true;
                Destroy(transform.gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        // The coin's yaw is locked at 90 each tick while only the child model spins.
        Vector3 ea = new Vector3(0, 90, 0);

        transform.rotation = Quaternion.Euler(ea);

        // Reassigned every tick, so any inspector value has no effect.
        gravity = 0.0025f;

        if (!MainScr.isGlobalPaused())
        {
            if (modelObj != null)
            {
                modelObj.transform.Rotate(Vector3.right * 8 * Time.deltaTime * 60 * -1, Space.Self);
                modelObj.transform.Rotate(Vector3.down * 8 * Time.deltaTime * 60 * -1, Space.Self);
            }

            moveDirection.x += power.x * Time.deltaTime * 60;
            // At 60 fps the first tick adds 0.02 - 0.0025 = 0.0175 upward. The Lerp then shrinks
            // power by a fifth per tick (12/60), so once power.y drops under 0.0025 the coin
            // starts to fall.
            moveDirection.y += (power.y - gravity) * Time.deltaTime * 60;

            transform.position += moveDirection;

            power = Vector3.Lerp(power, Vector3.zero, 12f * Time.deltaTime);
        }
    }

}
