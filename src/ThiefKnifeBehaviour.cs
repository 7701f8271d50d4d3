/*
 * Runs a knife thief that follows the player. When it is in attack range with a positive step, it
 * runs a second counter, step2, that stops it, shows a warning and then attacks. With
 * behaviourType 1 it throws a knife, and with higher types it slashes with a hitbox parented to
 * itself. Each stage is gated by a step_check flag. AnimationEnd rerolls the type and resets the
 * counters, alert and flags. A hurt cancels the sequence and destroys the warning and hitbox. A
 * miniboss variant freezes on death and, after a delay, releases a poison object.
 */
using UnityEngine;

public class ThiefKnifeBehaviour : CommonEnemy {

    [HeaderAttribute("----ThiefKnifeBehaviour Stuff----")]
    public bool miniboss;

    public float step2;
    public float step3;

    public bool Stationary;
    public GameObject[] PatrolPoints;
    private int CurrentPatrolPoint;
    public float AIBuffer;
    public bool actionCheck;
    public bool itemDrop;
    public Sprite NotificationIcon;

    public GameObject FaceInstance;
    public GameObject attack_obj_prefab;
    public GameObject knife_obj_prefab;
    public GameObject KnifeWeaponInstance;

    private GameObject attack_obj_instance;
    public GameObject MinibossPoisonObj;

    private Vector3 init_forward;

    public int behaviourType = 1;
    Animator anim;

    private bool step_check1;
    private bool step_check2;
    private bool step_check3;
    private bool step_check4;
    private bool step_check5;
    private bool step_check6;

    public float pauseTime = 60f;
    protected override void Awake() {
        base.Awake();
        anim = this.GetComponent<Animator>();
        init_forward = this.transform.forward;
        // Random.Range with ints excludes the maximum, so behaviourType is 1 to 4: one chance in
        // four to throw, three to slash.
        behaviourType = Random.Range(1, 5);
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        anim.SetInteger("animID", 1);
        anim.Play("IdleSword");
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
        behaviourType = Random.Range(1, 5);
        anim.Play("IdleSword");
        anim.SetInteger("animID", 1);

        ResetAlert();
        ResetChecks();
        // The attack sequence only starts while step is above zero, so starting at -30 delays the
        // next attack.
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
        // Zeroing velocity stops the enemy in place while hurt.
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
        step_check5 = false;
        step_check6 = false;
    }

    protected override void WalkTowardsPlayer()
    {
        SetStandardFace();
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            anim.Play("Run");
        }
        float walkBuffer = 10f;
        float runBuffer = 200f;
        // It moves at speed 10 along the facing sign and keeps the vertical velocity so gravity
        // still acts.
        velocity = new Vector3((facingDirection.x) * walkBuffer, velocity.y, 0);
    }

    protected override void EnemyDeath() {
        if (miniboss == true) {
            // A miniboss at zero hp loses its contact damage and becomes invincible and dead with
            // a long shake before base.EnemyDeath runs, so the delayed poison release below can
            // play.
            if (hp <= 0) {
                if (collisionDmg != null) {
                    Destroy(collisionDmg.transform.gameObject);
                }

                invincible = true;
                dead = true;
                step2up = false;
                step = 0;
                shake_time = 9999f;
                anim.Play("Hurt");
                //make invincible for the effect when no hp left
            }
        }
        base.EnemyDeath();
    }
    // Update is called once per frame
    protected override void Update() {
        base.Update();
    }
    protected override void FixedUpdate() {
        base.FixedUpdate();
        // With 40, the warning needs step2 > -5, so it fires on the first tick. The stop and the
        // attack both fire at step2 > 5, the knife spawns after 40 and a throw ends after 82.
        float attackActiveStep = 40f;
        
        if (!MainScr.isGlobalPaused()) {
            if (AIBuffer > 0)
            {
                // AIBuffer counts down in sixtieths of a second; once it reaches zero it is
                // clamped and actionCheck is cleared.
                AIBuffer -= 60 * Time.deltaTime;
            }
            else if (AIBuffer <= 0)
            {
                AIBuffer = 0;
                actionCheck = false;
            }
            FollowPlayer();

            // A hurt cancels the attack sequence and removes the warning effect and any live
            // hitbox or knife this enemy spawned.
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

            if (dead == false)
            {
                // step2up is latched: once set it stays on until a hurt or AnimationEnd clears it,
                // even if the player leaves range.
                if (attack_range == true && step > 0 && hurt == false)
                {
                    step2up = true;
                }

                if (step2up == true && hurt == false)
                {
                    step2 += (60 * Time.deltaTime);

                    //Stop and Do Anim
                    if (step2 > 5 && step_check3 == false) {
                        FacePlayer();
                        anim.Play("IdleSword");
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

                    //Attack
                    if (step2 > (45 - attackActiveStep) && step_check2 == false)
                    {
                        attacking = true;

                        // A throw only starts its animation here, because the knife itself spawns
                        // later at step2 > 40.
                        if(behaviourType == 1) {
                            anim.Play("Throw");
                        }
                        else if (behaviourType >= 2) {
                            anim.Play("SlashNoShield");
                            attack_obj_instance = Instantiate(attack_obj_prefab) as GameObject;
                            attack_obj_instance.transform.position = this.transform.position;
                            // The slash hitbox is parented so it moves with the enemy, and it is
                            // turned by ±90° on y to face the attack side.
                            attack_obj_instance.transform.SetParent(this.transform, true);
                            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);

                            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();
                    }

                        step_check2 = true;
                    }

                    //Knife
                    if (step2 > (attackActiveStep) && step_check5 == false && behaviourType == 1)
                    {

                        attack_obj_instance = Instantiate(knife_obj_prefab) as GameObject;
                        // The knife spawns one unit ahead and 1.5 units up, at z -101 plus or
                        // minus 2 by facing. Its power of 0.2, signed by the facing, sets its
                        // direction of travel.
                        attack_obj_instance.transform.position = new Vector3(this.transform.position.x + 1f * facingDirection.x, this.transform.position.y + 1.5f, -101f + 2 * facingDirection.x);
                        attack_obj_instance.transform.rotation = Quaternion.Euler(0,90 * facingDirection.x, 90);

                        attack_obj_instance.GetComponent<ThiefKnife>().power = 0.2f * facingDirection.x;
                        attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;
                        

                        step_check5 = true;
                    }

                    //End
                    if (step2 > (attackActiveStep+42) && step_check6 == false && behaviourType == 1)
                    {
                        // Only the throw ends its cycle from here; AnimationEnd zeroes step2,
                        // which stops this check from firing again.
                        AnimationEnd();
                    }
                }
            }
        }
        else
        {
            // This else pairs with the pause check, so the enemy does not move while the game is
            // paused.
            velocity = new Vector3(0, 0, 0);
        }

        // This runs paused or not. Once dead, step3 counts at 60 per second; past 120 the screen
        // shakes and the poison object is activated and detached from the enemy.
        if (miniboss == true)
        {
            if (dead == true)
            {
                step3 += 60 * Time.deltaTime;
                gravity = 0;
                velocity = new Vector3(0, 0, 0);
            }

            if (step3 > 120)
            {
                CameraScript.shakeScreen(20, 8f, 0, 30);
                MinibossPoisonObj.transform.gameObject.SetActive(true);
                MinibossPoisonObj.transform.parent = null;
                SpecificDeathEvent = false;
            }
        }
    }
}
