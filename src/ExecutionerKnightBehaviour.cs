/*
 * Enemy AI built on CommonEnemy that chases the player and runs a timed attack cycle counted by
 * step2 in 60ths of a second. Once the knight is in attack range with step above zero, step2up
 * starts the count: warning FX and a stop at 5, turning to the player until 15, and a parented
 * damage object at 20. At 135 it picks at random between resetting and a backdash with afterimage,
 * and at 180 it does a full reset. Being hurt cancels the cycle and destroys the spawned objects,
 * and the step_check flags keep each event to one firing per cycle.
 */
using UnityEngine;

public class ExecutionerKnightBehaviour : CommonEnemy {
  [Header("ExecutionerKnightBehaviour Stuff")]
  public GameObject WeaponInstance;
  public Animator anim;
  GameObject attack_obj_instance;
  public GameObject attack_obj_prefab;
  Vector3 init_forward;
  /// <summary>
  /// These flags are cleared together by ResetChecks when hurt, when starting to run and when a
  /// cycle ends.
  /// </summary>
  public bool step_check1 = false;
  public bool step_check2 = false;
  public bool step_check3 = false;
  public bool step_check4 = false;
  public float step2 = 0;
  int pattern;
  public AfterImage gc;
  public AudioClip sfx;
  
  protected override void Awake() {
    base.Awake();
    anim = GetComponent<Animator>();
    init_forward = transform.forward;
    anim.SetInteger("animID", (int)AnimationID.Idle);
    anim.Play("ExecutionerIdle", -1, 0);
  }

  /// <summary>
  /// The hurt animation uses the Attack2 id, so this returns from it to idle; the Attack id is left
  /// as it is.
  /// </summary>
  void AnimationEnd() {
    if (anim.GetInteger("animID") == ((int)AnimationID.Attack2)) {
      anim.Play("ExecutionerIdle", -1, 0);
      anim.SetInteger("animID", (int)AnimationID.Idle);
    }
    else if (anim.GetInteger("animID") == ((int)AnimationID.Attack)) {

    }
  }

  protected override void SetHurtAnimation() {
    anim.SetInteger("animID", (int)AnimationID.Attack2);
    anim.Play("WarhammerHurt", -1, 0);
  }

  void SetStandardFace() {
    hurt = false;
  }

  void SetHurtFace() {
    ResetChecks();
  }

  void SetAttackFace() {
  }

  /// <summary>
  /// The run animation restarts only on the switch into Walk, so repeated calls don't rewind it.
  /// Horizontal speed is 6 toward facingDirection.x, and vertical speed is kept.
  /// </summary>
  protected override void WalkTowardsPlayer() {
    if (anim.GetInteger("animID") != ((int)AnimationID.Walk)) {
      ResetChecks();
      anim.Play("WarhammerRun", -1, 0);
      anim.SetInteger("animID", (int)AnimationID.Walk);
    }
    float runSpd = 6f;
    float animSpd = 200f;
    velocity = new Vector3(facingDirection.x * runSpd, velocity.y, 0);
  }

  void ResetChecks() {
    step_check1 = false;
    step_check2 = false;
    step_check3 = false;
    step_check4 = false;
  }

  protected override void Update() {
    base.Update();
  }

  protected override void FixedUpdate() {
    base.FixedUpdate();
    if (!MainScr.isGlobalPaused()) {
      FollowPlayer(5f);
      if (hurt) {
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
      // This only arms the count; step2up stays true until a reset, even if the player leaves
      // range.
      if ((attack_range) && (step > 0) && (!hurt)) {
        step2up = true;
      }
      if (step2up && !hurt) {
        step2 += 60 * Time.deltaTime;
        if ((step2 > 5) && (!step_check3)) {
          WarningFxInstance = Instantiate(WarningFxPrefab);
          WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
          anim.Play("ExecutionerIdle", -1, 0);
          anim.SetInteger("animID", (int)AnimationID.Idle);
          velocity = new Vector3(0, 0, 0);
          step_check3 = true;
        }
        if ((step2 > 5) && (step2 < 15)) {
          FacePlayer();
        }
        if ((step2 > 20) && (!step_check2)) {
          attacking = true;
          anim.Play("ExecutionerAttack", -1, 0);
          anim.SetInteger("animID", (int)AnimationID.Attack);
          attack_obj_instance = Instantiate(attack_obj_prefab);
          attack_obj_instance.transform.position = transform.position;
          attack_obj_instance.transform.SetParent(transform, true);
          attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
          EnemyDamage attack_obj_script = attack_obj_instance.GetComponent<EnemyDamage>();
          attack_obj_script.enemy = GetComponent<CommonEnemy>();
          attack_obj_script.AttackDmg = attack_obj_script.AttackDmg * attack_multiplier;
          float SignCheck = facingDirection.x;
          Vector3 LocalRot = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
          // eulerAngles are 0 to 360, so Mathf.Sign gives 1 and x is simply multiplied by facing:
          // 30 becomes -30 when facing left.
          LocalRot.x = LocalRot.x * Mathf.Sign(LocalRot.x) * SignCheck;
          attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(LocalRot);
          step_check2 = true;
        }
        if ((step2 > 135) && (!step_check4)) {
          // The int overload excludes the upper bound, so pattern is 1 or 2.
          pattern = Random.Range(1, 3);
          if (pattern == 1) {
            anim.Play("ExecutionerIdle", -1, 0);
            anim.SetInteger("animID", (int)AnimationID.Idle);
            ResetChecks();
            step = 0;
            step2 = 0;
            step2up = false;
            attacking = false;
          }
          else if (pattern == 2) {
            attacking = false;
            FacePlayer();
            MainScr.audioHandler.PlayOneShot(source, sfx);
            anim.Play("ExecutionerBackdash", -1, 0);
            gc.active = true;
            gc.resetTimer = 20f;
          }
          step_check4 = true;
        }
        // Adds -12 times facing to velocity.x on every step in this window, so the backdash speed
        // builds up over those few steps.
        if ((step2 > 135) && (step2 < 140) && (pattern == 2)) {
          velocity.x += 12f * facingDirection.x * -1;
        }
        if (step2 > 155) {
          attacking = false;
        }
        if (step2 > 180) {
          anim.Play("ExecutionerIdle", -1, 0);
          anim.SetInteger("animID", (int)AnimationID.Idle);
          ResetChecks();
          step = 0;
          step2 = 0;
          step2up = false;
          attacking = false;
        }
      }
    }
    else {
      // While globally paused, the knight is held still.
      velocity = new Vector3(0, 0, 0);
    }
  }
}
