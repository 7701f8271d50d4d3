/*
 * Runs a shield thief that blocks frontal player hits while Blocking is set. It follows the player
 * and, once in range, runs a step2 counter that stops it, raises its guard, shows a warning and
 * slashes with a spawned hitbox. Walking, the slash and step2 above 30 lower the guard, while the
 * stop stage and AnimationEnd raise it again. OnTriggerStay compares the two facings to decide
 * whether a player hit is absorbed by the shield or passed to the base damage handling.
 */
using UnityEngine;

public class ThiefShieldBehaviour : CommonEnemy {

    [HeaderAttribute("----ThiefShieldBehaviour Stuff----")]
    public bool Stationary;
    public GameObject[] PatrolPoints;
    private int CurrentPatrolPoint;
    public float AIBuffer;
    public bool actionCheck;


    public GameObject FaceInstance;
    public bool itemDrop;
    public Sprite NotificationIcon;
    public GameObject WeaponInstance;
    public GameObject ShieldInstance;
    public bool Blocking = true;
    public ParticleSystem BlockPS;
    public AudioClip blocksfx;

    private Animator anim;
    private GameObject attack_obj_instance;
    public GameObject attack_obj_prefab;

    private Vector3 init_forward;

    private bool step_check1;
    private bool step_check2;
    private bool step_check3;
    private bool step_check4;
    

    public float pauseTime = 60f;
    private float step2;

    protected override void Awake() {
        base.Awake();
        anim = this.GetComponent<Animator>();
        init_forward = this.transform.forward;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        anim.SetInteger("animID", 1);
        anim.Play("IdleSwordShield");
        // The block particle effect is moved under the shield, one unit up, so it bursts at the
        // shield.
        BlockPS.transform.SetParent(ShieldInstance.transform);
        BlockPS.transform.localPosition = new Vector3(0, 1, 0);
    }

    protected override void SetHurtAnimation()
    {
        if (AltHurtAnim == true)
            anim.Play("Hurt");
        else
            anim.Play("HurtAlt");
    }

    void AnimationEnd()
    {
        Blocking = true;
        anim.Play("IdleSwordShield");
        anim.SetInteger("animID", 1);

        ResetAlert();
        ResetChecks();
        step = -30f;
        step2 = 0f;
        step2up = false;
        attacking = false;
    }

    void SetStandardFace()
    {
        int newFace = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(newFace);
        hurt = false;
    }

    void SetHurtFace()
    {
        velocity = new Vector3(0, 0, 0);
        ResetChecks();
        int newFace = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(newFace);
    }
    void SetAttackFace()
    {
    }

    void ResetChecks()
    {
        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
        step_check4 = false;
    }

    protected override void EnemyDeath() {
        base.EnemyDeath();
    }

    protected override void WalkTowardsPlayer()
    {
        SetStandardFace();
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            anim.Play("Run");
        }
        // Walking lowers the guard, so hits while it approaches are never blocked.
        Blocking = false;
        float walkBuffer = 10f;
        float runBuffer = 200f;
        velocity = new Vector3((facingDirection.x) * walkBuffer, velocity.y, 0);
    }
    // Update is called once per frame
    protected override void Update() {
        base.Update();
    }
    protected override void FixedUpdate() {
        base.FixedUpdate();
        // With 40, the warning needs step2 > -5, and both the stop and the slash need step2 > 5.
        // On that tick the stop raises the guard and the slash lowers it again, and from step2 >
        // 30 it stays down.
        float attackActiveStep = 40f;

        if (!MainScr.isGlobalPaused()) {
            if (AIBuffer > 0)
            {
                AIBuffer -= 60 * Time.deltaTime;
            }
            else if (AIBuffer <= 0)
            {
                AIBuffer = 0;
                actionCheck = false;
            }
            FollowPlayer(5);

            // A hurt cancels the sequence and removes the warning effect and any slash hitbox.
            if (hurt == true) {
                ResetChecks();
                step2 = 0;
                step2up = false;
                if (WarningFxInstance != null) {
                    Destroy(WarningFxInstance.gameObject);
                }
                if (attack_obj_instance != null) {
                    Destroy(attack_obj_instance.gameObject);
                }
            }

            if (attack_range == true && step > 0 && hurt == false)
            {
                // Once set, step2up stays on until a hurt or AnimationEnd clears it.
                step2up = true;
            }

            if (step2up == true && hurt == false)
            {
                step2 += (60 * Time.deltaTime);

                //Stop and Do Anim
                if (step2 > 5 && step_check3 == false) {
                    Blocking = true;
                    FacePlayer();
                    anim.Play("IdleSwordShield");
                    anim.SetInteger("animID", 1);
                    velocity = new Vector3(0, 0, 0);
                    step_check3 = true;
                }
                //Warning Effect
                if (step2 > 35 - attackActiveStep && step_check4 == false)
                {
                    WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
                    WarningFxInstance.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 1f, this.transform.position.z);

                    step_check4 = true;
                }

                if(step2 > (70 - attackActiveStep)) {
                    Blocking = false;
                }

                //Attack
                if (step2 > 45 - attackActiveStep && step_check2 == false) {
                    Blocking = false;
                    attacking = true;
                    anim.Play("SlashShield");
                    anim.SetInteger("animID", 5);


                    attack_obj_instance = Instantiate(attack_obj_prefab) as GameObject;
                    attack_obj_instance.transform.position = this.transform.position;
                    // The hitbox is parented so it follows the enemy, and it is turned by ±90° on
                    // y toward the facing side.
                    attack_obj_instance.transform.SetParent(this.transform, true);
                    attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

                    // The first child's x rotation keeps its size but takes the facing's sign, so
                    // 30 with facing -1 becomes -30, mirroring the swing.
                    float sign = facingDirection.x;
                    Vector3 origRot = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
                    origRot.x = origRot.x * Mathf.Sign(origRot.x) * sign;
                    attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(origRot);

                    step_check2 = true;
                }
            }
        }
        else
        {
            velocity = new Vector3(0, 0, 0);
        }
    }

    protected override void OnTriggerStay(Collider other) {

        PlayerDamage HitPlayerObj = other.GetComponent<PlayerDamage>();

        if (HitPlayerObj != null && !InstancesHit.Contains(other.gameObject)) {
            bool reverse;
            // Opposite x facings count as a hit from the front; the same facing means the hit
            // comes from behind.
            if (facingDirection.x == p3d.facingDirection.x) {
                reverse = false;
            }
            else {
                reverse = true;
            }

            if (reverse) {
                if (Blocking) {
                    BlockPS.Play();
                    // The block pauses combat for 10, plays the block sound, shakes the screen and
                    // rumbles the controller.
                    MainScr.sys_combatpaused = 10;
                    MainScr.audioHandler.PlayOneShot(source, blocksfx, AudioHandler.AudioType.SFX);
                    CameraScript.shakeScreen(20, 20, 0, 30);
                    Controller.setRumble(0.55f, 0.55f, 0.20f, 0);
                    // The hitbox, its parent and each child are recorded as hit, so the
                    // InstancesHit check above ignores this attack while it keeps overlapping.
                    if (other.transform.parent != null) {
                        //Hit parent object
                        AddHit(other.transform.parent.gameObject);
                    }

                    AddHit(other.transform.gameObject);

                    for (int i = 0; i < other.transform.childCount; i++) {
                        if (other.transform.GetChild(i).gameObject != null) {
                            AddHit(other.transform.GetChild(i).gameObject);
                        }
                    }
                    CleanUpHits();
                }
                else {
                    // An unguarded frontal hit, like any hit from behind, goes to the base
                    // handling.
                    base.OnTriggerStay(other);
                }
            }
            else {
                base.OnTriggerStay(other);
            }
        }
    }
}
