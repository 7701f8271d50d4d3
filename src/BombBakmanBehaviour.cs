/*
 * Controls a bomb-throwing enemy built on CommonEnemy. In each cycle of the inherited step counter
 * it aims at the player, shows a decoy bomb in its hand, throws a real bomb and then resets.
 * FixedUpdate compares step with offsets from atkID (60), and three one-shot flags make each stage
 * fire once per cycle; a hurt clears the flags and removes the decoy.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class BombBakmanBehaviour : CommonEnemy
{
    [Header("Bomb Bakman Stuff")]
    public GameObject FaceInstance;
    public GameObject BombHand;
    private Animator anim;

    /// <summary>
    /// Player position recorded early in each cycle and handed to the bomb, so the bomb targets
    /// where the player was at that point rather than at release.
    /// </summary>
    private Vector3 playerPos;
    GameObject attack_obj_instance;
    public GameObject attack_obj_prefab;

    GameObject attack_decoy_instance;
    public GameObject attack_decoy_prefab;

    private Vector3 init_forward;
    /// <summary>
    /// step_check3 guards the start of the throw, step_check1 the bomb release and step_check2 the
    /// clearing of attacking.
    /// </summary>
    private bool step_check1;
    private bool step_check2;
    private bool step_check3;
    /// <summary>
    /// Its bounds decide whether the throw may start; see the camera check in FixedUpdate.
    /// </summary>
    BoxCollider bc;


    [Header("Sounds - Specific")]
    public AudioClip[] sfx;

    protected override void Awake()
    {
        base.Awake();
        bc = GetComponent<BoxCollider>();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;
        anim.SetInteger("animID", 1);
        anim.Play("Bakman Idle (1)");
    }

    protected override void SetHurtAnimation()
    {
        if (AltHurtAnim)
        {
            anim.Play("Bakman Hurt (4)");
        }
        else
        {
            anim.Play("HurtAlt");
        }
    }

    private void AnimationEnd()
    {
        if (anim.GetInteger("animID") == 4)
        {
            anim.SetInteger("animID", 1);
        }
        else if (anim.GetInteger("animID") == 2)
        {
            anim.SetInteger("animID", 1);
            anim.Play("Bakman Idle (1)");
        }
    }

    private void SetStandardFace()
    {
        FaceInstance.GetComponent<TextureSwap>().Swap(0);
        hurt = false;
    }

    private void SetHurtFace()
    {
        ResetChecks();
        FaceInstance.GetComponent<TextureSwap>().Swap(1);
    }

    private void SetAttackFace()
    {

    }

    private void ResetChecks()
    {
        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
    }




    protected override void Update()
    {
        base.Update();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (!MainScr.isGlobalPaused())
        {
            float atkID = 60f;

            // While step is between 0 and 5 and the enemy is alerted, it turns toward the player
            // and records the player's position.
            if (step > 0 && step < 5 && alert)
            {
                FacePlayer();
                playerPos = MainScr.PlayerObj.transform.position;
            }

            // A hurt clears the cycle's flags and removes the decoy, but step itself is left
            // unchanged.
            if (hurt)
            {
                ResetChecks();
                if (attack_decoy_instance != null)
                {
                    Destroy(attack_decoy_instance.gameObject);
                }
            }

            // At 65 the throw starts only if the collider is on camera. When it is off screen,
            // step is pulled back to 60, so the throw waits until the enemy is visible.
            if (step > atkID + 5f && !step_check3)
            {
                if (MainScr.CameraScript2D.IsBoundsInView(bc.bounds))
                {
                    attacking = true;
                    anim.SetInteger("animID", 2);
                    anim.Play("Bakman Throw (2)");
                    attack_decoy_instance = Instantiate(attack_decoy_prefab);
                    attack_decoy_instance.transform.SetParent(BombHand.transform);
                    attack_decoy_instance.transform.position = new Vector3(BombHand.transform.position.x, BombHand.transform.position.y, BombHand.transform.position.z);
                    step_check3 = true;
                }
                else if (!MainScr.CameraScript2D.IsBoundsInView(bc.bounds))
                {
                    step = atkID;
                }

            }
            // At 100 the real bomb spawns half a unit ahead in the facing direction and one unit
            // up, at a fixed depth of -105. It receives the facing, target position, owner and
            // damage multiplier, and it replaces the decoy.
            if (step > atkID + 40f && !step_check1)
            {

                MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);
                attack_obj_instance = Instantiate(attack_obj_prefab);
                attack_obj_instance.transform.position = new Vector3(transform.position.x + (0.5f * facingDirection.x), transform.position.y + 1, -105);
                attack_obj_instance.transform.forward = transform.forward;
                BakmanBomb scr = attack_obj_instance.GetComponent<BakmanBomb>();
                scr.facing = facingDirection.x;
                scr.playerPos = playerPos;
                scr.enemy = this;
                scr.DamageMultiplier = attack_multiplier;
                if (attack_decoy_instance != null)
                {
                    Destroy(attack_decoy_instance.gameObject);
                }


                step_check1 = true;
            }
            // attacking is cleared at 130. At 140 the alert and flags are reset and step returns
            // to 0 to start a new cycle.
            if (step > atkID + 40f + 30f && !step_check2)
            {
                attacking = false;
                step_check2 = true;
            }

            if (step > atkID + 40f + 40f)
            {

                ResetAlert();
                ResetChecks();
                step = 0;
            }
        }


    }
}
