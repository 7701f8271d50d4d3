/*
 * Drives a bomb-throwing enemy from the step counter it inherits from CommonEnemy. While alerted
 * in the first few steps it idles, turns to the player and records where the player stands. Later
 * in the cycle, and only when it is on screen, it starts a throw with a decoy bomb held in its
 * hand. It then replaces the decoy with a real bomb aimed at the recorded position, clears its
 * attacking flag and restarts the cycle. Each stage is gated by a step_check flag so it fires once
 * per cycle, and being hurt clears those flags and removes the decoy.
 */
using UnityEngine;

public class ThiefBombBehaviour : CommonEnemy {

    [HeaderAttribute("ThiefBombBehaviour Stuff")]
    public GameObject
        FaceInstance,
        BombHand;


    private Animator anim;
    private Vector3 playerPos;

    private GameObject attack_obj_instance;
    public GameObject attack_obj_prefab;

    private GameObject attack_decoy_instance;
    public GameObject attack_decoy_prefab;

    private Vector3 init_forward;

    private bool step_check1;
    private bool step_check2;
    private bool step_check3;

    private BoxCollider bc;

    public bool itemDrop;
    public Sprite NotificationIcon;

    [HeaderAttribute("Sounds - Specific")]
    public AudioClip[] sfx; //0 - throw 

    // Use this for initialization
    protected override void Awake () {
        base.Awake();
        bc = this.GetComponent<BoxCollider>();
        anim = this.GetComponent<Animator>();
        init_forward = this.transform.forward;
        // animID 1 is the idle value that AnimationEnd restores; the throw stage sets it to 2.
        anim.SetInteger("animID", 1);
        anim.Play("IdleFrikka");
    }

    protected override void SetHurtAnimation()
    {
        if(AltHurtAnim == true)
            anim.Play("Hurt");
        else
            anim.Play("HurtAlt");
    }


    void AnimationEnd() {
        // For animID 4 only the parameter goes back to idle, while for 2 (the throw) the
        // IdleFrikka state is also forced at once.
        if(anim.GetInteger("animID") == 4) {
            anim.SetInteger("animID", 1);
        }
        else if (anim.GetInteger("animID") == 2)
        {
            anim.SetInteger("animID", 1);
            anim.Play("IdleFrikka");
        }
    }


    void SetHurtFace() {
        // Clearing the flags here lets every attack stage fire again once step passes its
        // threshold.
        ResetChecks();
        int newFace = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(newFace);
    }

    void SetStandardFace()
    {
        int newFace = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(newFace);
        // Clearing hurt stops FixedUpdate from resetting the flags and destroying the decoy on
        // every tick.
        hurt = false;
    }

    void SetAttackFace()
    {
    }

    void ResetChecks()
    {
        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
    }

    protected override void EnemyDeath()
    {
        base.EnemyDeath();
    }
    // Update is called once per frame
    protected override void Update () {
        base.Update();
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        // Every stage is an offset from this value. With 60 the throw starts after step 65, the
        // bomb spawns after 90, attacking clears after 130 and the cycle resets after 220.
        float attackActiveStep = 60f;
        if (!MainScr.isGlobalPaused()) {
            // Only steps 1 to 4 track the player, so playerPos freezes after that and the bomb
            // aims where the player stood then.
            if (step > 0 && step < 5 && alert == true) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("IdleFrikka"))
                {
                    anim.Play("IdleFrikka");
                }
                FacePlayer();
                playerPos = MainScr.PlayerObj.transform.position;
            }

            if (hurt == true)
            {
                ResetChecks();
                if (attack_decoy_instance != null) {
                    Destroy(attack_decoy_instance.gameObject);
                }
            }
            //Attack
            if (step > attackActiveStep + 5 && step_check3 == false)
            {
            // The throw needs the enemy's box collider to be inside the camera view.
            if (MainScr.CameraScript2D.IsBoundsInView (bc.bounds)) {//Within camera access (onscreen)
                    attacking = true;
                    anim.SetInteger("animID", 2);
                    anim.Play("Throw");
                    attack_decoy_instance = Instantiate(attack_decoy_prefab);
                    attack_decoy_instance.transform.SetParent(BombHand.transform);
                    attack_decoy_instance.transform.position = new Vector3(BombHand.transform.position.x, BombHand.transform.position.y, BombHand.transform.position.z);
                    step_check3 = true;

                }
            else if (!MainScr.CameraScript2D.IsBoundsInView (bc.bounds)) {
                    // Offscreen, step is pulled back to attackActiveStep (60), so the later
                    // stages, which all need step above 65, cannot fire on that tick.
                    step = attackActiveStep;
                }
            }

            if (step > attackActiveStep+30 && step_check1 == false)
            {
                MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false);
                attack_obj_instance = Instantiate(attack_obj_prefab) as GameObject;
                // The bomb spawns half a unit ahead along the facing and one unit up, at a fixed
                // depth of -105 rather than the enemy's z.
                attack_obj_instance.transform.position = new Vector3(this.transform.position.x + 0.5f * facingDirection.x, this.transform.position.y+1f, -105);
                attack_obj_instance.transform.forward = this.transform.forward;

                BakmanBomb bombObj = attack_obj_instance.GetComponent<BakmanBomb>();
                bombObj.facing = facingDirection.x;
                // The bomb receives the facing sign, the frozen player position, this enemy as
                // owner and the damage multiplier.
                bombObj.playerPos = playerPos;
                bombObj.enemy = this;
                bombObj.DamageMultiplier = attack_multiplier;

                // The real bomb replaces the decoy that was held in the hand.
                if(attack_decoy_instance != null) {
                    Destroy(attack_decoy_instance.gameObject);
                }
                step_check1 = true;
            }

            if (step > attackActiveStep+70 && step_check2 == false)
            {
                attacking = false;
                step_check2 = true;
            }

            if(step > attackActiveStep + 160)
            {
                // After step 220 the alert, flags and counter are cleared so the next cycle starts
                // from zero.
                ResetAlert();
                ResetChecks();
                step = 0;
            }
        }
    }
}
