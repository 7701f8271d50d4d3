/*
 * Sways a grass blade and bends it when a moving enemy or the player enters its trigger. Start
 * picks a random base angle, amplitude, phase and period for each blade. The sway updates on every
 * other physics step, only while a child renderer is visible and the game is not paused. A hit
 * starts a Tween that writes extra_angle, which is added to the sway and eased back to zero, while
 * tweenStep acts as a cooldown on new bends.
 */
using UnityEngine;

public class GrassInteraction : MonoBehaviour
{
    public bool reactsToCharacters = true;
    public bool destroyable;
    bool destroyed;

    Platformer3D p3d;
    float step;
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

    private void Awake()
    {
        _transform = transform;
        rend = GetComponentInChildren<Renderer>();
    }

    private void Start()
    {
        _pos = _transform.position;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        _playerTransform = MainScr.PlayerObj.transform;
        bc = GetComponent<BoxCollider>();
        rb = GetComponent<Rigidbody>();
        source = GetComponent<AudioSource>();

        if (!reactsToCharacters)
        {
            // Non-reacting blades get a sleeping rigidbody and a disabled box collider, so their
            // triggers never fire.
            rb.Sleep();
            bc.enabled = false;
        }

        // Integer Random.Range excludes the max, so angle runs from -4 to 9, r from 5 to 14, step
        // from 0 to 999 and spd is an even value from 40 to 78.
        angle = Random.Range(0, 10) - Random.Range(0, 5);
        r = 5 + Random.Range(0, 10);
        step = Random.Range(0, 1000);
        spd = (20 + Random.Range(0, 20)) * 2;
        extra_angle = 0;
        // Y angle = extra_angle + angle + r·sin(step/spd), with x held at -90.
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

        // With stepMax 2, step3 alternates 0 and 1, so MomoUpdate runs on half of the passes; it
        // keeps counting while the blade is hidden.
        step3++;
        if (step3 >= stepMax) step3 = 0;
    }

    void MomoUpdate()
    {
        step += 60 * DeltaTimeGetter.dT;

        if (tweenStep > 0)
        {
            tweenStep -= 60 * DeltaTimeGetter.dT;
        }
        // Once the cooldown has run out, a new bend may start.
        if (tweenStep <= 0)
        {
            tweenStep = 0;
            can_tween = true;
        }

        var angle_ = extra_angle + angle + r * Mathf.Sin(step / spd);
        _transform.localEulerAngles = new Vector3(-90, angle_, 0);
        extra_angle = Mathf.MoveTowards(extra_angle, 0, 60 * DeltaTimeGetter.dT);
    }

    void OnTriggerEnter(Collider other)
    {
        var c = other.GetComponent<CommonEnemy>();
        var player = other.GetComponent<Platformer3D>();
        // A qualifying enemy needs non-zero x velocity and sets a 60 cooldown. The player check
        // then sees can_tween false, so at most one bend starts per entry.
        if (c != null && reactsToCharacters && can_tween && Mathf.Abs(c.velocity.x) > 0) {
            new Tween("squareroot", 0, 25 * c.facingDirection.x, 15, -5, 0, (float v, float t) => { extra_angle = v; }, () => {});
            tweenStep = 60;
            can_tween = false;
        }
        if (player != null && reactsToCharacters && can_tween && Mathf.Abs(player.forwardSpeed) > 0) {
            new Tween("squareroot", 0, 25 * p3d.facingDirection.x, 15, -5, 0, (float v, float t) => { extra_angle = v; }, () => {});
            // The player sets a shorter cooldown of 30.
            tweenStep = 30;
            can_tween = false;
        }
    }
}
