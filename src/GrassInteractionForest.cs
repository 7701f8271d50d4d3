/*
 * Works like GrassInteraction, with slightly random cooldowns, and can also be destroyed. While
 * destroyable, an active and enabled PlayerDamage staying in the trigger outside pause and while
 * MainScr.sys_cutscene is 0 plays destroySFX through the shared audio handler, shows and plays the
 * particle effect, hides the sprite and disables the collider. After that, sway and bends stop for
 * good.
 */
using UnityEngine;

public class GrassInteractionForest : MonoBehaviour
{
    public bool reactsToCharacters = true;
    public bool destroyable;
    bool destroyed;

    Platformer3D p3d;
    float step;
    float step2;
    float step3;
    float tweenStep;
    public float extra_angle;
    private float angle;
    private float r;
    private float spd;
    Vector3 dist;
    public GameObject sprite;
    public ParticleSystem destroyFX;
    public AudioClip destroySFX;
    AudioSource source;

    bool can_tween = true;

    private float stepMax = 2;

    private BoxCollider bc;
    private Rigidbody rb;

    private Transform _transform;
    private Transform _playerTransform;
    private Vector3 _pos;

    private Renderer rend;

    void Awake()
    {
        _transform = transform;
        rend = GetComponentInChildren<Renderer>();
    }

    void Start()
    {
        _pos = _transform.position;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        _playerTransform = MainScr.PlayerObj.transform;
        bc = GetComponent<BoxCollider>();
        rb = GetComponent<Rigidbody>();
        source = GetComponent<AudioSource>();
        // The audio source and the effect object stay off until the blade is destroyed.
        source.enabled = false;
        destroyFX.transform.gameObject.SetActive(false);

        if (!reactsToCharacters)
        {
            rb.Sleep();
            bc.enabled = false;
        }

        // Same ranges as GrassInteraction: angle -4..9, r 5..14, step 0..999, spd an even value
        // from 40 to 78.
        angle = Random.Range(0, 10) - Random.Range(0, 5);
        r = 5 + Random.Range(0, 10);
        step = Random.Range(0, 1000);
        step2 = Random.Range(0, 2);
        spd = (20 + Random.Range(0, 20)) * 2;
        extra_angle = 0;
        var angle_ = extra_angle + angle + r * Mathf.Sin(step / spd);
        _transform.localRotation = Quaternion.Euler(new Vector3(-90, angle_, 0));
        extra_angle = Mathf.MoveTowards(extra_angle, 0, 60 * DeltaTimeGetter.dT);
    }

    void FixedUpdate()
    {
        if (step3 == 0 && rend.isVisible && !MainScr.isGlobalPaused())
        {
            MomoUpdate();
        }
        
        // Halves the update rate exactly as in GrassInteraction; step3 keeps counting while the
        // blade is destroyed.
        step3++;
        if (step3 >= stepMax) step3 = 0;
    }

    void MomoUpdate()
    {
        // A destroyed blade stops swaying and holds its last rotation.
        if (!destroyed)
        {
            step += 60 * DeltaTimeGetter.dT;

            if (tweenStep > 0)
            {
                tweenStep -= 60 * DeltaTimeGetter.dT;
            }
            if (tweenStep <= 0)
            {
                tweenStep = 0;
                can_tween = true;
            }

            var angle_ = extra_angle + angle + r * Mathf.Sin(step / spd);
            _transform.localEulerAngles = new Vector3(-90, angle_, 0);
            extra_angle = Mathf.MoveTowards(extra_angle, 0, 60 * DeltaTimeGetter.dT);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!destroyed)
        {
            var c = other.GetComponent<CommonEnemy>();
            var player = other.GetComponent<Platformer3D>();
            if (c != null && reactsToCharacters && can_tween && Mathf.Abs(c.velocity.x) > 0)
            {
                new Tween("squareroot", 0, 25 * c.facingDirection.x, 15, -5, 0, (float v, float t) => { extra_angle = v; }, () => { });
                // Random.Range(0, 2) adds 0 or 1, giving a cooldown of 60 or 61 so nearby blades
                // drift apart; the player's is 30 or 31.
                tweenStep = 60 + Random.Range(0, 2);
                can_tween = false;
            }
            if (player != null && reactsToCharacters && can_tween && Mathf.Abs(player.forwardSpeed) > 0)
            {
                new Tween("squareroot", 0, 25 * p3d.facingDirection.x, 15, -5, 0, (float v, float t) => { extra_angle = v; }, () => { });
                tweenStep = 30 + Random.Range(0, 2);
                can_tween = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        var c = other.GetComponent<PlayerDamage>();
        // The destroyed flag makes this one-shot even if the trigger keeps reporting stays.
        if (c != null && destroyable && !destroyed && c.active && c.enabled && !MainScr.isGlobalPaused() && MainScr.sys_cutscene == 0)
        {
            // The source must be enabled before PlayOneShot uses it.
            source.enabled = true;
            MainScr.audioHandler.PlayOneShot(source, destroySFX, AudioHandler.AudioType.SFX, false, true);
            destroyFX.transform.gameObject.SetActive(true);
            destroyFX.Play();
            sprite.transform.gameObject.SetActive(false);
            // Disabling the box collider stops further trigger events, and destroyed also blocks
            // MomoUpdate and OnTriggerEnter.
            bc.enabled = false;
            destroyed = true;
        }
    }
}
