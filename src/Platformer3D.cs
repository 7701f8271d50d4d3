/*
 * Runs the player character on a CharacterController. Each FixedUpdate reads Controller input,
 * advances tick timers, and moves the player on x and y through a ladder, ground or air branch.
 * Those branches handle running, crouching, jumps, double jumps, rolls, parries, air dashes, melee
 * combos, charged key-item attacks and item use. Health, level, stats and status effects are
 * static fields shared with other scripts, and UpdateAttributes rebuilds the bonus stats from
 * equipped passive items and status effects whenever either changes. Hits arrive through
 * OnTriggerStay, and GameOver, called every fixed step, turns zero health into a death sequence
 * that Timers plays out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Awake fetches CharacterController, AnimMovement, Animator, PlayerScr, AudioSource and
/// AudioSourcePooler from this same GameObject and hands the AudioSource to the pooler, so all of
/// them must sit on the object this component is added to or Awake throws on the first dereference.
/// </summary>
public class Platformer3D : MonoBehaviour
{

    //Variables for other scripts to access.

    public enum PlayerCharacter
    {
        /// <summary>
        /// Other code tests (int)PlayerChar == 0 instead of naming this member, for the mesh
        /// switch, the idle butterflies, the summon button and the double-jump variant, so it must
        /// stay the first member of the enum.
        /// </summary>
        Semilla,
        Almu
    }
    /// <summary>
    /// Chooses which mesh LateUpdate shows, which face object the face setters drive, which
    /// animation names and attack prefabs each combo hit uses, how long a melee press is buffered,
    /// and which of the two double jumps runs.
    /// </summary>
    public PlayerCharacter PlayerChar;

    [Header("Debug")]
    public bool show_debug_info;

    //Ability cards stuff
    public static int AttireID = 0;

    //Player stats vvv
    public static int player_money = 0;

    /// <summary>
    /// Static fields like this are shared by every instance and read directly by other scripts.
    /// Awake and DefaultStats refill current health from it, and FixedUpdate keeps player_hp and
    /// player_hp2 clamped to 0..player_maxhp, raising a negative maximum to 0 first.
    /// </summary>
    public static float player_maxhp = 300;

    /// <summary>
    /// Reset to 5 by Awake and DefaultStats. At 99 FixedUpdate stops firing level-ups and pins
    /// player_money to player_maxxp, and AddMoney stops adding money.
    /// </summary>
    public static int player_level = 5;
    public static int player_maxlevel = 99;

    public static int player_xp = 0;
    /// <summary>
    /// Filled from StatCalc.GetXPRequiredForLevelUp in Awake and DefaultStats. FixedUpdate compares
    /// player_money, not player_xp, against this value to fire MainScr.LevelUp.
    /// </summary>
    public static int player_maxxp = 0;

    public static float xp_multiplier = 1f;

    /// <summary>
    /// Base defense. OnTriggerStay passes base plus bonus_phys_defense to StatCalc.GetDamage, and
    /// percentage defense items in UpdateAttributes add a fraction of this base to the bonus.
    /// DefaultStats sets it to 2 and the magical one to 6.
    /// </summary>
    public static float phys_defense = 5;

    public static float mag_defense = 10;

    /// <summary>
    /// Base attack added to every physical hitbox by GetCalculatedPhysAttack; percentage damage
    /// items in UpdateAttributes add a fraction of this base to bonus_phys_attack.
    /// </summary>
    public static float phys_attack = 5;

    public static float mag_attack = 5;

    public static float player_maxsp = 30;

    /// <summary>
    /// Set only in UpdateAttributes while a CURSE status effect is active. While it is true, both
    /// GetCalculated attack results are cut to 80 percent, rounded up.
    /// </summary>
    public static bool cursed = false;
    public static bool silenced = false;

    /// <summary>
    /// While true, ApplyStatusEffect refuses every new effect. Effects already in status_effects
    /// keep running until they expire or are removed.
    /// </summary>
    public static bool no_status_effects = false;

    /// <summary>
    /// All four bonus fields are zeroed and summed anew on each UpdateAttributes call. They
    /// therefore hold only what the current equipment gives, never a running total across rebuilds.
    /// </summary>
    public static float bonus_phys_defense = 0f;
    public static float bonus_mag_defense = 0f;
    public static float bonus_phys_attack = 0f;
    public static float bonus_mag_attack = 0f;

    [Header("Physics")]
    [Tooltip("Physics tooltip")]
    public GameObject Mesh_Semilla;
    /// <summary>
    /// LateUpdate activates exactly one of the two meshes every frame according to PlayerChar, so
    /// changing the enum is enough to swap the visible character.
    /// </summary>
    public GameObject Mesh_Almu;

    /// <summary>
    /// Rotated and mirrored from facingDirection in LateUpdate. It is hidden for the air dash and
    /// for the attackID 1 charged attack, and shown again by Timers, ActivateModel, ResetAlpha or
    /// GameOver.
    /// </summary>
    public GameObject model;
    /// <summary>
    /// Yaw in degrees applied by LateUpdate after multiplying by facingDirection.x, so a value of
    /// 30 becomes -30 while facing left.
    /// </summary>
    public float modelAngle;

    /// <summary>
    /// Horizontal input for the current step with x in -1..1. A held Left or Right key replaces the
    /// stick value, and during a cutscene the ground and air branches leave it at zero.
    /// </summary>
    public Vector3 axisDirection;
    /// <summary>
    /// Read once near the top of the movement code, before the melee handler can overwrite
    /// axisDirection.x with a buffered direction. The jump and dodge buffers store its x at the
    /// time of the press.
    /// </summary>
    public Vector3 rawAxisDirection;
    /// <summary>
    /// Normalised camera-relative form of axisDirection, computed in the ground branch; it is the
    /// zero vector when there is no horizontal input.
    /// </summary>
    public Vector3 playerDirection;

    /// <summary>
    /// x is kept at 1 or -1. It mirrors the model in LateUpdate, turns hitboxes to 90 or -90
    /// degrees of yaw, and places projectiles and parry slashes in front of the player.
    /// </summary>
    public Vector3 facingDirection = new Vector3(1, 0, 0);
    /// <summary>
    /// The facing the input asks for. It is copied into facingDirection only where turning is
    /// allowed, so an attack or roll keeps its direction until it ends even if the stick turns.
    /// </summary>
    public Vector3 intendedFacingDirection = new Vector3(1, 0, 0);

    private float GeneralStep = 0;

    /// <summary>
    /// Self-driven velocity in units per dT. Each movement step multiplies the sum of this,
    /// extraVelocity, forwardExtraVelocity and clampVelocity by DeltaTimeGetter.dT before passing
    /// it to CharacterController.Move.
    /// </summary>
    public Vector3 moveDirection = Vector3.zero;

    /// <summary>
    /// Current run speed. CalculateForwardSpeed moves it toward MaxForwardSpeedPower while input is
    /// held and toward zero otherwise, and copies the result into forwardSpeed each time.
    /// </summary>
    public float forwardSpeedPower = 5f;

    public float MaxForwardSpeedPower = 5f;
    public float forwardSpeed;

    /// <summary>
    /// The displacement handed to CharacterController.Move on the latest movement step.
    /// </summary>
    public Vector3 finalVelocity;

    /// <summary>
    /// Velocity from outside forces such as knockback and the roll dash. Timers lets it decay
    /// toward zero by a fraction of 6·dT per step, and UpdateDodgeVelocity overwrites it while a
    /// roll is travelling.
    /// </summary>
    public Vector3 extraVelocity;

    /// <summary>
    /// Decays toward zero by a fraction of 30·dT per step, but only while MainScr.sys_cutscene is
    /// 0, so a value set during a cutscene persists until the cutscene ends.
    /// </summary>
    public Vector3 forwardExtraVelocity;

    /// <summary>
    /// Copy of playerDirection for the ground branch. When a dodge fires on the ground while its x
    /// and z are both zero, the dodge becomes a parry instead of a roll.
    /// </summary>
    public Vector3 intendedDirection = Vector3.forward;

    private bool walking;

    /// <summary>
    /// Copied from CharacterController.isGrounded at the start of each movement step, so it
    /// reflects the result of the previous Move; oldGrounded keeps the value from before that copy.
    /// </summary>
    public bool Grounded;

    private float animSpeed = 1f;

    /// <summary>
    /// Starts true, so the player neither falls nor acts until other code clears it: ActionLock and
    /// SoftActionLock both report locked. GameOver, GameEnd and the attackID 1 charged attack set
    /// it again.
    /// </summary>
    public bool LockedPosition = true;

    /// <summary>
    /// Airborne time in ticks of dT·60, counted only while descending and not attacking. Landing
    /// after more than 60 gives a hard landing, and landing after more than 240 sets player_hp to
    /// 0.
    /// </summary>
    private float fallTime;

    public float alpha = 1f;

    /// <summary>
    /// Downward acceleration per dT. The ground branch assigns playerAirGravity every step, and the
    /// air branch uses a tenth of that during the air shoot, air spell and air thrust states.
    /// </summary>
    public float gravity = 20f;

    /// <summary>
    /// Upward moveDirection.y given at the start of a ground, late, buffered or ladder jump. The
    /// debug keypad presets in Update replace it together with playerAirGravity and both pad
    /// adjustments.
    /// </summary>
    public float jumpForce = 800f;

    /// <summary>
    /// Multiplies JellyCollider.bounceForce in OnTriggerEnter. doubleJumpAdjustment scales the
    /// vertical speed of 15 used by the second character's double jump.
    /// </summary>
    public float jellyPadAdjustment = 1.1f;
    public float doubleJumpAdjustment = 1f;

    public Animator anim;

    public string animation_index;

    public CharacterController charactercontroller;

    /// <summary>
    /// In the air, the target horizontal speed is pulled toward zero by this amount times 60·dT per
    /// step, so horizontal drift slowly dies out without input.
    /// </summary>
    float airFriction = 0.1f;

    /// <summary>
    /// Sent to the animator as "Moving": 0 when input stops or a start-run is forced, 1 while
    /// walking, 2 once a run has been started.
    /// </summary>
    private int moving;

    public float resetWindTimer = -1;

    List<Collider> ignoredColliders = new List<Collider>();

    List<Collider> ghostColliders = new List<Collider>();

    /// <summary>
    /// Length of the downward ray cast after an airborne Move that was neither a jump nor a hurt
    /// knockback. If ground is within this distance the controller is moved straight down onto it,
    /// so running off a small step or down a slope stays grounded.
    /// </summary>
    public float groundMaxDistance = 0.5f;

    /// <summary>
    /// Counts ticks while in an idle state. Past 268 the long idle starts with the weapon hidden,
    /// and past 360 the butterflies appear for the first character.
    /// </summary>
    public float idleTimer;

    float lockOnMoving = 0f;
    float lockOnForward = 0f;
    float lockOnSide = 0f;

    Vector3 localWind;

    public float dissolve = 0f;

    /// <summary>
    /// Squared stick x, so a stick at 0.5 gives 0.25, or 1 when a Left or Right key is held.
    /// CalculateForwardSpeed treats any value above zero as held input.
    /// </summary>
    public float axisDistance;

    /// <summary>
    /// While true, FixedUpdate skips input queues, timers, level-up checks and all movement, but
    /// still runs GameOver, the health clamps and the animator parameter updates.
    /// </summary>
    public bool frozen;

    private Vector3 pushDirection = Vector3.zero;

    /// <summary>
    /// Swords 1 and 11 swap in the B variants of the first two ground hits and the first air hit.
    /// SpawnAttack also picks a physical damage multiplier from this id.
    /// </summary>
    public int SwordID = 0;

    /// <summary>
    /// AddRunCycle counts up and jumps from 3 to -5, so the counter passes through eight values per
    /// full cycle.
    /// </summary>
    private int RunCycles;

    /// <summary>
    /// Length of the window opened by an air parry, during which a second dodge press in the air
    /// becomes an air dash.
    /// </summary>
    float doubleTapDuration = 15;

    /// <summary>
    /// When true, the next movement step zeroes moveDirection.y, so a teleport, ladder release or
    /// drop-through starts from rest instead of carrying an old fall or rise speed.
    /// </summary>
    public bool resetGravity;

    public float playerGroundGravity;
    public float playerAirGravity;

    /// <summary>
    /// Cleared at the start of each ground step and set when a jump, bounce or double jump starts.
    /// In the air it stays set, which enables the release cut and stops the late ledge jump from
    /// firing a second time.
    /// </summary>
    private bool jumping = false;
    /// <summary>
    /// Set by a jelly pad in OnTriggerEnter. The next movement step launches the player with
    /// bounceForce, and the end of FixedUpdate clears the flag.
    /// </summary>
    private bool bouncing = false;

    private float bounceForce = 1000f;
    /// <summary>
    /// While above zero, releasing jump in the air multiplies upward speed by 0.35. Ground and
    /// ladder jumps set 15, while bounces, the first character's double jump and the air dash set 0
    /// so they cannot be cut.
    /// </summary>
    private float jumpTimer = 0f;
    /// <summary>
    /// Set to 10 on the step the player leaves the ground. While it is above zero, a jump press in
    /// the air still performs a full jump, provided jumping is false.
    /// </summary>
    private float jumpBuffer = 0f;

    /// <summary>
    /// Recomputed every ground step, since FixedUpdate sets it false and the ground branch sets it
    /// again while down is held. A change from the previous step calls UpdateCCHeight to resize the
    /// controller.
    /// </summary>
    private bool crouching = false;
    /// <summary>
    /// The GhostPlatform touched by the latest controller hit; OnControllerColliderHit clears it
    /// when anything else is touched, and a drop-through requires it.
    /// </summary>
    public GhostPlatform currentPlatform = null;
    private float ignoreTimer = 0f;

    /// <summary>
    /// Set after the double jump and the air dash respectively; ResetJumpCheck clears both on
    /// landing, on mounting a ladder and on touching a jelly pad.
    /// </summary>
    public bool DoubleJumpCheck = false;

    public bool AirDashCheck = false;

    /// <summary>
    /// Besides timing the air-dash window, this gates canAct: Timers restores canAct only when this
    /// and canActTimer are both zero, so an air parry holds the player out of other actions for the
    /// whole window.
    /// </summary>
    private float doubleTapTimer = 0;

    public bool climbing;
    public bool canClimb;

    /// <summary>
    /// Distance kept below the ladder top both when leaving over the top and when mounting from the
    /// top. On a 6-unit ladder the top exit opens once climbingPosition reaches 4.2.
    /// </summary>
    private float ladder_top_distance = 1.8f;

    /// <summary>
    /// Distance climbed from the ladder bottom, clamped to 0..ladder height. The player is placed
    /// at Lerp(bottom, top, climbingPosition / height), so 3 on a 6-unit ladder is halfway.
    /// </summary>
    public float climbingPosition;
    /// <summary>
    /// Remembered from OnTriggerEnter while not climbing. Attaching still checks that the
    /// controller's bounds intersect this ladder's collider, so an old reference alone cannot start
    /// a climb.
    /// </summary>
    public Ladder climbingInstance;
    private float climbingDelay;

    /// <summary>
    /// Set by SetClimbing when mounting from the top. While above zero, climbing input is ignored
    /// and only a jump releases the player.
    /// </summary>
    public float mountDelay;

    /// <summary>
    /// Climb rates in units per dT: 2 going up and 8 going down.
    /// </summary>
    private float climb_speed_up = 2;
    private float climb_speed_down = 8;
    /// <summary>
    /// While above zero the over-the-top leave animation is playing. When it reaches zero, the clip
    /// finishes or jump is pressed, the player is placed on the ladder top and released.
    /// </summary>
    public float dismountDelay;
    /// <summary>
    /// Also reused as a plain 50 for the attacking cooldown of the air thrust and the second
    /// character's double jump, the item HUD slide offset, and the ease time given to the light
    /// controller.
    /// </summary>
    public const float dismountDelayTop = 50f;

    /// <summary>
    /// Stick y from the previous step, so the ground ladder grab reacts to the stick crossing 0.5
    /// on this step rather than to it being held.
    /// </summary>
    private Vector2 climbingAxisInput = Vector2.zero;

    private Vector3 animVelocity = Vector3.zero;

    public AnimMovement animMovement;

    public CharacterSpriteLightController lightController;

    [Header("SFX")]
    public AudioClip[] sfx;
    AudioSource source;
    AudioSourcePooler audioPooler;

    [Header("Dodge Roll stuff")]
    public int DodgeCancelTimer = 30;

    public float dodgeIframes = 25;
    /// <summary>
    /// The roll's travel time. UpdateDodgeVelocity scales speed by Clamp(timer·4 / DodgeDuration,
    /// 0.25, 1), so with 30 the roll runs at full DodgeVelocity until 7.5 ticks remain, then eases
    /// down to a quarter.
    /// </summary>
    public float DodgeDuration = 30;
    public float DodgeVelocity = 1.25f;
    public float DodgeReduction = 1;

    /// <summary>
    /// Static snapshot of the position taken at the start of each FixedUpdate, before that step's
    /// movement.
    /// </summary>
    public static Vector3 Platformer3DCurrentPos;

    /// <summary>
    /// Current health. Damage, poison and Heal copy it into player_hp2 after each change; Update's
    /// debug block instead pins player_hp2 to the maximum every frame.
    /// </summary>
    public static float player_hp;

    public static float player_hp2;

    public static float player_sp;

    public static float player_sp2;

    /// <summary>
    /// Lets one dust puff play when a run starts; CalculateForwardSpeed clears it when input stops.
    /// </summary>
    private bool RunDust;

    /// <summary>
    /// Cleared by attacks, spells, rolls, parries and hits. Timers sets it back once canActTimer
    /// and doubleTapTimer are both zero, and the animator receives it as "CanAct" each step.
    /// </summary>
    public bool canAct = true;

    public bool perfectDodge;

    /// <summary>
    /// Roll invulnerability in ticks. While above zero OnTriggerStay ignores dodgeable hits, and
    /// once it reaches zero Timers re-enables collision between layers 8 and 17.
    /// </summary>
    public float dodge;

    public float dodgeVelocityTimer;

    private float dashMovement;

    private Vector3 dashDirection;

    // Combat stuff vvv
    [Header("Combat")]
    public bool NegateDamage;

    /// <summary>
    /// Static copy of the last id passed to SetWeapon, including -1 and ids with no matching
    /// branch.
    /// </summary>
    public static int currentWpn = 0;

    /// <summary>
    /// Set once by GameOver. While true, Timers keeps the death animation playing and advances
    /// dead_step, and OnTriggerStay and ApplyStatusEffect ignore the player.
    /// </summary>
    public static bool Dead = false;

    public bool forceCombatIdle;

    /// <summary>
    /// Ticks until canAct may return. Melee and charged-attack values are scaled by
    /// act_attack_multiplier; spells, parries and rolls use fixed values.
    /// </summary>
    public float canActTimer;

    /// <summary>
    /// Ticks down in Timers. Melee input only starts or continues a combo while this is zero or
    /// below.
    /// </summary>
    public float dashCounterTimer;

    /// <summary>
    /// While above zero, Timers keeps the animator's "Combat" flag on and counts down;
    /// forceCombatIdle keeps the flag on regardless.
    /// </summary>
    public float combatIdleTimer;

    /// <summary>
    /// Ticks the model stays hidden after an air dash. WarpSlashTimerCheck makes Timers show the
    /// model only once when this runs out.
    /// </summary>
    public float WarpSlashTimer;
    public bool WarpSlashTimerCheck;

    public bool hurt;

    /// <summary>
    /// Set to 15 by SetHurtFace. When it runs out the standard face returns and hurt is cleared,
    /// which ends the hurt part of ActionLock.
    /// </summary>
    public float hurtTimer;
    float hurtDuration = 15;

    /// <summary>
    /// With either flag set, a hit still costs health and grants invulnerability, but skips the
    /// knockback, hurt animation and action cancel.
    /// </summary>
    public bool hyperarmorOn;
    public bool hyperarmorAlwaysOn;

    /// <summary>
    /// Its alpha is pushed to the shader as _PlayerHurtColor. During invulnerability it gives a red
    /// flicker; after death GameOver makes it white and Timers fades it to opaque.
    /// </summary>
    Color hurt_color = Color.red;

    /// <summary>
    /// attackBuff is a fraction of attack added while attackBuffTimer is above zero. Silence zeroes
    /// the timer, and ResetBuffs then clears both values and the buff particles.
    /// </summary>
    public float attackBuffTimer;

    public float attackBuff;

    public GameObject dodgedEnemy;

    /// <summary>
    /// Ticks of invulnerability. OnTriggerStay accepts a hit only when this is exactly 0, and
    /// Timers clamps it back to 0 once it goes negative.
    /// </summary>
    public float invincibility_frames = 0;

    /// <summary>
    /// Each flag latches so its one-time step of the death sequence in Timers runs only once.
    /// </summary>
    public bool DeadCheck;
    public bool DeadCheck2;
    public bool DeadCheck3;

    /// <summary>
    /// Ground chain position: 0 before the first hit, 1 after it, 2 after the second, 3 after the
    /// finisher or after the B sword's second hit. No branch handles 3, so further presses wait
    /// until combo_grace resets it.
    /// </summary>
    public int combo;
    public int heavycombo;

    /// <summary>
    /// Ticks left to continue the chain. When it runs out, Timers resets combo, ends the attack and
    /// hides the weapon.
    /// </summary>
    private float combo_grace;

    /// <summary>
    /// Ticks since death. Timers uses the thresholds 7, 10, 60, 180 and 200 for the steps of the
    /// death sequence.
    /// </summary>
    public float dead_step = 0;

    /// <summary>
    /// Charge meter in ticks for the key item's charged attack. Effects start above 10, a sound
    /// plays above 15, and releasing above 16 fires. A negative value counts back up first, since
    /// charging needs the meter at 0 or more.
    /// </summary>
    public float charge_step = 0;

    public bool charge_check1 = false;
    public bool charge_check2 = false;
    public bool charge_check3 = false;
    public bool charge_check4 = false;
    public bool charge_check5 = false;

    /// <summary>
    /// When charge_step rises above -1 with this set, FixedUpdate clears it and latches
    /// charge_check5.
    /// </summary>
    public bool chargeCooldown = false;
    public float chargeCooldownValue = 0;

    /// <summary>
    /// 1 plus the SpeedUp values of active passive items. It scales horizontal speed on the ground
    /// only.
    /// </summary>
    private float speed_multiplier = 1f;

    /// <summary>
    /// Used by ApplyDamageMod as the base factor; a curse multiplies it by 0.8.
    /// </summary>
    private float damage_multiplier = 1f;

    /// <summary>
    /// Multiplies incoming enemy attack before defense is applied; a curse sets it to 1.2.
    /// </summary>
    private float enemy_damage_multiplier = 1f;

    /// <summary>
    /// Product of the ActAttack values of active items. It scales the lockout of melee and charged
    /// attacks, so 0.8 turns an 11-tick lockout into 8.8.
    /// </summary>
    private float act_attack_multiplier = 1f;

    /// <summary>
    /// While true, horizontal movement on the ground is zeroed, the run speed is held at zero and
    /// the roll velocity update is skipped. Timers ends it when attacking_cooldown runs out.
    /// </summary>
    public bool attacking;

    public Vector3 attacking_position;

    private float attacking_cooldown;

    /// <summary>
    /// Seconds of Time.fixedDeltaTime spent off the ground before the air branch marks the animator
    /// as not grounded and may start the fall clip. A brief loss of contact therefore does not
    /// flash the fall animation.
    /// </summary>
    public float fallDelay = 0.2f;
    private float fallStep = 0;

    /// <summary>
    /// Downward speed added while grounded, so the next Move still presses into the floor and
    /// isGrounded stays true on uneven ground.
    /// </summary>
    public float clampForce = 4.5f;
    private Vector3 clampVelocity = Vector3.zero;

    /// <summary>
    /// When true, FixedUpdate moves the player to z = -100 before anything else runs.
    /// </summary>
    private bool fixZPos;

    float defense_multiplier;

    /// <summary>
    /// Fraction of incoming damage removed, clamped to 0..1 in UpdateAttributes.
    /// damage_increase_multiplier is the same kind of fraction, added to outgoing damage.
    /// </summary>
    float damage_reduce_multiplier;

    float damage_increase_multiplier;

    /// <summary>
    /// Extra invulnerability ticks added to the 90 given after each accepted hit.
    /// </summary>
    float iframe_bonus;

    /// <summary>
    /// Conditions found on passive items that depend on changing state. FixedUpdate reruns the
    /// attribute rebuild whenever health changes and HealthBelow is listed here.
    /// </summary>
    List<ItemCondition> condCheck;

    /// <summary>
    /// Initialised from the static health when the component is created. FixedUpdate compares
    /// against it each step to notice health changes.
    /// </summary>
    float player_prevhp = player_hp;

    /// <summary>
    /// A jump fired from the ground buffer without the button held sets 10, which delays the
    /// release cut so the jump is not cut at once. Holding jump in the air zeroes it, so a later
    /// release cuts as usual.
    /// </summary>
    float jumpHoldTimer = 0f;

    /// <summary>
    /// -1 means no item chosen. It is set from the inventory's selected active slot on use input,
    /// and cleared by TriggerSpellUse or a failed use.
    /// </summary>
    int selectedActive = -1;

    /// <summary>
    /// Remaining buffer ticks per action. A press made while locked stores a duration here, and the
    /// action fires on a later step while the value is above zero and the player is free.
    /// </summary>
    float[] inputQueue = new float[4]; //0 - melee, 1 - active, 2 - pmANDcancel, 3 - jump
    /// <summary>
    /// Stick x at the time of the buffered press, so a buffered attack, jump or dodge uses the
    /// direction held when it was pressed.
    /// </summary>
    float[] inputQueueDirection = new float[4]; //we save the directionthumbstick when you queue a move
    /// <summary>
    /// Buffer lengths per inputQueue index. Index 4 has no queue slot; it is the melee buffer
    /// length used for the second character instead of index 0.
    /// </summary>
    float[] inputQueueDuration = new float[] { 10f, 10f, 15f, 8f, 20f };

    /// <summary>
    /// Standing controller height; UpdateCCHeight uses 1.2 while crouching.
    /// </summary>
    float ccBaseheight = 1.9f;

    [Header("Prefabs/Instances")]
    PlayerScr PlayerScr;

    /// <summary>
    /// SetWeapon parents the weapon instances to these bones: ids 0 and 1 use the right hand, 2 the
    /// left.
    /// </summary>
    public Transform RHandBone;
    public Transform LHandBone;

    public BuffParticleControl BuffParticle1;
    public BuffParticleControl BuffParticle2;


    ItemHUD IH;

    public ButterflyPattern[] ButterflyFx;

    bool SpawnedButterfly = false;

    public GameObject deathfxPrefab;
    GameObject deathfxInstance;

    /// <summary>
    /// shieldFX1 plays while NegateDamage is set. Blocking a hit stops and clears it and plays
    /// shieldFX2, and DefaultStats also stops it.
    /// </summary>
    public ParticleSystem shieldFX1;
    public ParticleSystem shieldFX2;

    /// <summary>
    /// chargeFx to chargeFx3 start above 10 charge and chargeFx4 above 15; releasing melee stops
    /// them.
    /// </summary>
    public ParticleSystem chargeFx;
    public ParticleSystem chargeFx2;
    public ParticleSystem chargeFx3;
    public ParticleSystem chargeFx4;
    public ParticleSystem chargeFx5;
    public ParticleSystem chargeFx6;

    public ParticleSystem LandingDustFX;
    public ParticleSystem DustFXSmall;
    public ParticleSystem HurtFX;
    public ParticleSystem HurtFX2;
    public ParticleSystem DJFX;
    public ParticleSystem DJFX2;
    public ParticleSystem AlmuDJFX;
    public ParticleSystem AlmuDJFX2;
    public ParticleSystem WSFX;
    public ParticleSystem WSFX2;
    public ParticleSystem WSFX3;
    public ParticleSystem WSFX4;
    public ParticleSystem[] LevelUpFX;
    public ParticleSystem[] MunnyFx;
    public ParticleSystem ShunpoFx;

    GameObject dashblur_instance;
    public GameObject dashblur_prefab;

    GameObject dashfx_instance;
    public GameObject dashfx_prefab;

    GameObject perfectdodgefx_instance;
    public GameObject perfectdodgefx_prefab;

    GameObject preSpellFXinstance;
    public GameObject preSpellFXprefab;

    /// <summary>
    /// Face objects for the first and second character. Every face setter picks one by PlayerChar
    /// and calls SetFace on its FaceAnimation.
    /// </summary>
    public GameObject FaceInstance;
    public GameObject FaceInstance2;

    /// <summary>
    /// At most one melee hitbox exists at a time. SpawnAttack destroys the previous one first, and
    /// rolls, hits with the destroy flag, ClearVelocities and GameOver destroy it too.
    /// </summary>
    public GameObject attack_instance;
    GameObject arrow_instance;

    /// <summary>
    /// Indexed by fixed numbers in the combo, parry, shockwave and charged-attack code, so every
    /// index used must exist in the inspector array.
    /// </summary>
    public GameObject[] attack_prefab;

    public GameObject DeathCamObj;

    GameObject itemInstance;
    public GameObject[] itemPrefabs;
    public GameObject[] equipBones;
    public GameObject[] equipPrefabs;

    public GameObject quillObj;
    public GameObject bookObj;

    public GameObject NPCConversationZoom;

    public AfterImage gc;
    public AfterImage gc2;
    public AfterImage gc3;
    public AfterImage gc4;

    /// <summary>
    /// Runs before Start and before any physics callback, so condCheck exists before anything can
    /// call UpdateAttributes. Health and skill points are refilled from their static maxima, and
    /// level, xp and xp multiplier are reset. Money, maximum health and base stats keep whatever
    /// the statics hold.
    /// </summary>
    void Awake()
    {
        condCheck = new List<ItemCondition>();

        charactercontroller = GetComponent<CharacterController>();
        animMovement = GetComponent<AnimMovement>();
        anim = GetComponent<Animator>();

        PlayerScr = GetComponent<PlayerScr>();

        source = GetComponent<AudioSource>();
        audioPooler = GetComponent<AudioSourcePooler>();
        audioPooler.audioSource = source;
        player_hp = player_maxhp;
        player_hp2 = player_maxhp;
        player_sp = player_maxsp;
        player_sp2 = player_maxsp;
        dodge = 0;

        player_level = 5;
        player_xp = 0;
        // Must follow the level reset so the threshold matches level 5.
        player_maxxp = StatCalc.GetXPRequiredForLevelUp(player_level);
        xp_multiplier = 1f;
        no_status_effects = false;

        // Makes the model visible and resets the shader globals, which are shared with every other
        // material reading them.
        ResetAlpha();
    }

    /// <summary>
    /// Runs after every Awake on this object. MainScr.ItemHudObj must already be set, since the
    /// item HUD is read from it here.
    /// </summary>
    void Start()
    {
        IH = MainScr.ItemHudObj.GetComponent<ItemHUD>();
        facingDirection = new Vector3(1, 0, 0);

        intendedFacingDirection = new Vector3(1, 0, 0);

        // SetWeapon(0) followed by SetWeapon(1) parents both weapon instances to the right hand
        // once, leaving instance 1 active and currentWpn at 1.
        SetWeapon(0);
        SetWeapon(1);

        gc.active = true;
        gc.resetTimer = 10;
        gc2.active = true;
        gc2.resetTimer = 10;
        gc3.active = true;
        gc3.resetTimer = 10;
        gc4.active = true;
        gc4.resetTimer = 10;

    }

    /// <summary>
    /// Reset for a new game. Besides stats and money it zeroes the play time, drops the
    /// damage-negating shield, clears status effects (which rebuilds attributes and buffs),
    /// restores standing height and refills items.
    /// </summary>
    public void DefaultStats()
    {
        player_money = 0;

        player_maxhp = 300;

        player_maxsp = 30;

        player_hp = player_maxhp;

        player_hp2 = player_maxhp;

        player_sp = player_maxsp;

        player_sp2 = player_maxsp;

        player_level = 5;
        player_xp = 0;
        player_maxxp = StatCalc.GetXPRequiredForLevelUp(player_level);

        phys_defense = 2;

        mag_defense = 6;

        phys_attack = 5;

        mag_attack = 5;

        xp_multiplier = 1f;

        no_status_effects = false;

        PlaytimeCounter.playtime = 0;

        shieldFX1.GetComponent<ParusheeShieldManager>().active = false;
        shieldFX1.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        NegateDamage = false;

        // ClearStatusEffects reaches this component through MainScr.PlayerObj, so that object must
        // carry it.
        ClearStatusEffects();

        UpdateCCHeight();

        // The selection goes back to the first active slot before the HUD is refreshed, so the HUD
        // shows the refilled items.
        GameData.inventory.selectedActive = 0;
        GameData.inventory.RefillItems();
        MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
    }

    /// <summary>
    /// Clears combat lockouts, invulnerability and roll time so the player can act at once;
    /// movement, health and position are not touched.
    /// </summary>
    public void ResetGameplayVariables()
    {
        combatIdleTimer = 0;
        forceCombatIdle = false;
        invincibility_frames = 0;
        dodge = 0;
        canActTimer = 0;
        canAct = true;

        hurtTimer = 0;
    }

    /// <summary>
    /// Makes the model visible and resets the shader globals: no dissolve, full alpha, and a hurt
    /// tint with alpha 0 so no tint shows.
    /// </summary>
    public void ResetAlpha()
    {
        model.transform.gameObject.SetActive(true);
        dissolve = 0f;
        Shader.SetGlobalFloat("_PlayerDissolve", 0f);
        Shader.SetGlobalFloat("playerInkDissolve", 0f);
        alpha = 1f;
        Shader.SetGlobalFloat("_PlayerAlpha", alpha);

        hurt_color = Color.red;
        hurt_color.a = 0f;
        Shader.SetGlobalColor("_PlayerHurtColor", hurt_color);
    }

    void SetAngle(float angle)
    {
        modelAngle = angle;
    }

    /// <summary>
    /// Clears the Hurt and HardLanding animator bools. HardLanding is part of ActionLock, so
    /// clearing it gives control back.
    /// </summary>
    void AnimationEnd()
    {
        if (anim.GetBool("Hurt"))
        {
            anim.SetBool("Hurt", false);
        }

        if (anim.GetBool("HardLanding"))
        {
            anim.SetBool("HardLanding", false);
        }
    }

    void ActivateModel()
    {
        model.transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// From 0 the sequence is 1, 2, 3, then -5 and back up, so the counter repeats every eight
    /// calls.
    /// </summary>
    void AddRunCycle()
    {
        RunCycles += 1;

        if (RunCycles > 2)
        {
            RunCycles = -5;
        }
    }

    /// <summary>
    /// Uses the slot chosen in selectedActive. The item is used only if it can be used and has a
    /// count above zero; the selection and the HUD timer are reset either way.
    /// </summary>
    void TriggerSpellUse()
    {

        Item item = GameData.inventory.GetActiveEquip(selectedActive);

        if (item != null)
        {
            if (item.CanUse && item.Count > 0)
            {
                item.Use();
                canAct = false;
                IH.Refresh(1);
            }
        }

        selectedActive = -1;

        MainScr.ResetHUDTimer();
    }

    /// <summary>
    /// Spawns a crescent slash projectile. With only "crescentslash", prefab 22 travels from 2 to 6
    /// units ahead at a height of 1; with "crescentslash2", prefab 25 travels to 6.5. When both are
    /// equipped only the second spawns, and silence blocks both.
    /// </summary>
    void TriggerShockwave()
    {
        if (!HasStatusEffect(StatusEffectType.SILENCE))
        {
            if (GameData.inventory.IsEquipped("crescentslash"))
            {
                if (!GameData.inventory.IsEquipped("crescentslash2"))
                {
                    Vector3 initPos = new Vector3(transform.position.x + 2f * facingDirection.x, transform.position.y + 1f, transform.position.z);
                    Vector3 finalPos = new Vector3(transform.position.x + 6f * facingDirection.x, transform.position.y + 1f, transform.position.z);
                    GameObject slashInst = (GameObject)Instantiate(attack_prefab[22]);
                    slashInst.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    slashInst.GetComponent<PlayerBullet>().initPos = initPos;
                    slashInst.GetComponent<PlayerBullet>().finalPos = finalPos;
                    slashInst.transform.position = initPos;
                    slashInst.GetComponent<PlayerDamage>().rangedAttack = true;
                    float xi = facingDirection.x;
                    var rot3 = slashInst.transform.GetChild(0).transform.localRotation.eulerAngles;
                    // eulerAngles returns angles in 0..360, where Mathf.Sign gives 1, so this
                    // multiplies the tilt by facing: 30 degrees becomes -30 when facing left,
                    // mirroring the slash.
                    rot3.x *= Mathf.Sign(rot3.x) * xi;
                    slashInst.transform.GetChild(0).transform.localRotation = Quaternion.Euler(rot3);
                    slashInst.transform.GetChild(1).transform.localRotation = Quaternion.Euler(rot3);
                }
            }
            if (GameData.inventory.IsEquipped("crescentslash2"))
            {
                Vector3 initPos = new Vector3(transform.position.x + 2f * facingDirection.x, transform.position.y + 1f, transform.position.z);
                Vector3 finalPos = new Vector3(transform.position.x + 6.5f * facingDirection.x, transform.position.y + 1f, transform.position.z);

                GameObject slashInst = (GameObject)Instantiate(attack_prefab[25]);
                slashInst.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                slashInst.GetComponent<PlayerBullet>().initPos = initPos;
                slashInst.GetComponent<PlayerBullet>().finalPos = finalPos;
                slashInst.transform.position = initPos;
                slashInst.GetComponent<PlayerDamage>().rangedAttack = true;
                float xi = facingDirection.x;
                var rot3 = slashInst.transform.GetChild(0).transform.localRotation.eulerAngles;
                rot3.x *= Mathf.Sign(rot3.x) * xi;
                slashInst.transform.GetChild(0).transform.localRotation = Quaternion.Euler(rot3);
                slashInst.transform.GetChild(1).transform.localRotation = Quaternion.Euler(rot3);
            }
        }
    }

    /// <summary>
    /// Both instances are hidden first, so at most one is shown. 2 puts weapon 1 in the left hand;
    /// -1, or any id without a branch, leaves both hidden. currentWpn stores the id in every case.
    /// </summary>
    public void SetWeapon(int weaponId)
    {
        currentWpn = weaponId;

        PlayerScr.WeaponInstance[0].transform.gameObject.SetActive(false);
        PlayerScr.WeaponInstance[1].transform.gameObject.SetActive(false);

        if (weaponId == 0)
        {
            PlayerScr.WeaponInstance[0].transform.gameObject.SetActive(true);
            PlayerScr.WeaponInstance[0].transform.SetParent(RHandBone.transform);
            PlayerScr.WeaponInstance[0].transform.position = RHandBone.transform.position;
            PlayerScr.WeaponInstance[0].transform.localRotation = Quaternion.identity;
        }
        else if (weaponId == 1)
        {
            PlayerScr.WeaponInstance[1].transform.gameObject.SetActive(true);
            PlayerScr.WeaponInstance[1].transform.SetParent(RHandBone.transform);
            PlayerScr.WeaponInstance[1].transform.position = RHandBone.transform.position;
            PlayerScr.WeaponInstance[1].transform.localRotation = Quaternion.identity;
        }
        else if (weaponId == 2)
        {
            PlayerScr.WeaponInstance[1].transform.gameObject.SetActive(true);
            PlayerScr.WeaponInstance[1].transform.SetParent(LHandBone.transform);
            PlayerScr.WeaponInstance[1].transform.position = LHandBone.transform.position;
            PlayerScr.WeaponInstance[1].transform.localRotation = Quaternion.identity;
        }
        else if (weaponId == -1)
        {
            PlayerScr.WeaponInstance[0].transform.gameObject.SetActive(false);
            PlayerScr.WeaponInstance[1].transform.gameObject.SetActive(false);
        }
    }

    public void PlayLevelUpFX()
    {
    }

    /// <summary>
    /// Clears hurt even after death, but changes the face only while alive.
    /// </summary>
    public void SetStandardFace()
    {
        hurt = false;

        if (!Dead)
        {
            FaceAnimation faceA;
            int faceInd;

            if (PlayerChar == PlayerCharacter.Semilla)
            {
                faceA = FaceInstance.GetComponent<FaceAnimation>();
                faceInd = faceA.StandardFace;
                faceA.SetFace(faceInd);
            }
            else
            {
                faceA = FaceInstance2.GetComponent<FaceAnimation>();
                faceInd = faceA.StandardFace;
                faceA.SetFace(faceInd);
            }
        }
    }

    /// <summary>
    /// Like SetStandardFace, but also skipped while LockedPosition is set, and hurt is left
    /// unchanged. The run code uses it, so starting to run does not change the face during a locked
    /// scene.
    /// </summary>
    public void SetStandardFace2()
    {
        if (!Dead && !LockedPosition)
        {
            FaceAnimation faceA;
            int faceInd;

            if (PlayerChar == PlayerCharacter.Semilla)
            {
                faceA = FaceInstance.GetComponent<FaceAnimation>();
                faceInd = faceA.StandardFace;
                faceA.SetFace(faceInd);
            }
            else
            {
                faceA = FaceInstance2.GetComponent<FaceAnimation>();
                faceInd = faceA.StandardFace;
                faceA.SetFace(faceInd);
            }
        }
    }

    /// <summary>
    /// Uses a fixed face index rather than a FaceAnimation field, and has no Dead check, so it also
    /// applies after death.
    /// </summary>
    void SetFaintFace()
    {
        FaceAnimation faceA;

        if (PlayerChar == PlayerCharacter.Semilla)
        {
            faceA = FaceInstance.GetComponent<FaceAnimation>();
        }
        else
        {
            faceA = FaceInstance2.GetComponent<FaceAnimation>();
        }

        faceA.SetFace(26);
    }

    void SetSleepingFace()
    {
        FaceAnimation faceA;

        if (PlayerChar == PlayerCharacter.Semilla)
        {
            faceA = FaceInstance.GetComponent<FaceAnimation>();
        }
        else
        {
            faceA = FaceInstance2.GetComponent<FaceAnimation>();
        }

        faceA.SetFace(31);
    }

    /// <summary>
    /// Besides the face, it stands the player up, restores the controller height and marks hurt for
    /// 15 ticks, during which ActionLock reports locked.
    /// </summary>
    void SetHurtFace()
    {
        crouching = false;
        UpdateCCHeight();
        hurt = true;
        hurtTimer = hurtDuration;

        FaceAnimation faceA;
        int faceInd;

        if (PlayerChar == PlayerCharacter.Semilla)
        {
            faceA = FaceInstance.GetComponent<FaceAnimation>();
            faceInd = faceA.HurtFace;
            faceA.SetFace(faceInd);
        }
        else
        {
            faceA = FaceInstance2.GetComponent<FaceAnimation>();
            faceInd = faceA.HurtFace;
            faceA.SetFace(faceInd);
        }
    }

    public void SetPrayingFace()
    {

        if (!Dead)
        {
            FaceAnimation faceA;
            int faceInd;

            if (PlayerChar == PlayerCharacter.Semilla)
            {
                faceA = FaceInstance.GetComponent<FaceAnimation>();
                faceInd = faceA.PrayFace;
                faceA.SetFace(faceInd);
            }
            else
            {
                faceA = FaceInstance2.GetComponent<FaceAnimation>();
                faceInd = faceA.PrayFace;
                faceA.SetFace(faceInd);
            }
        }
    }

    public void SetEyesClosedFace()
    {

        if (!Dead)
        {
            FaceAnimation faceA;
            if (PlayerChar == PlayerCharacter.Semilla)
            {
                faceA = FaceInstance.GetComponent<FaceAnimation>();
            }
            else
            {
                faceA = FaceInstance2.GetComponent<FaceAnimation>();
            }
            faceA.SetFace(14);
        }
    }

    void SetAttackFace()
    {

        if (!Dead)
        {
            FaceAnimation faceA;
            int faceInd;

            if (PlayerChar == PlayerCharacter.Semilla)
            {
                faceA = FaceInstance.GetComponent<FaceAnimation>();
                faceInd = faceA.AttackFace;
                faceA.SetFace(faceInd);
            }
            else
            {
                faceA = FaceInstance2.GetComponent<FaceAnimation>();
                faceInd = faceA.AttackFace;
                faceA.SetFace(faceInd);
            }
        }
    }

    /// <summary>
    /// True while the player may not start an action: cutscene, hurt, canAct false, global pause,
    /// hard landing or LockedPosition. getTradeBool is true, so the last test is just
    /// LockedPosition being set.
    /// </summary>
    bool ActionLock()
    {
        bool getTradeBool = true;
        return MainScr.sys_cutscene == 1 || hurt || !canAct || MainScr.isGlobalPaused() || anim.GetBool("HardLanding") || LockedPosition == getTradeBool;
    }

    /// <summary>
    /// Looser lock used when buffering input. It ignores hurt, canAct and hard landing, so presses
    /// during an attack or a hit are queued and fire once ActionLock clears.
    /// </summary>
    bool SoftActionLock()
    {
        bool getTradeBool = true;
        return MainScr.sys_cutscene == 1 || MainScr.isGlobalPaused() || LockedPosition == getTradeBool;
    }

    void returnAttack()
    {
        canAct = true;
    }

    /// <summary>
    /// Debug keys, only when MainScr.sys_debug is 1. PageUp adds 50 money every frame it is held,
    /// PageDown lowers maximum health by 10 per frame, and Backspace refills health. The keypad
    /// picks one of two jump presets.
    /// </summary>
    private void Update()
    {
        if (MainScr.sys_debug == 1f)
        {
            if (Input.GetKey(KeyCode.PageUp))
            {
                player_money += 50;
            }
            else if (Input.GetKey(KeyCode.PageDown))
            {
                player_maxhp -= 10;
            }
            else if (Input.GetKeyDown(KeyCode.Backspace))
            {
                player_hp = player_maxhp;
            }

            player_hp2 = player_maxhp;
            if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                print("Gravity set to mode 1");
                // Each preset sets gravity, jump speed and both pad adjustments together, so
                // jumps, bounces and double jumps stay consistent with each other.
                playerAirGravity = 30f;
                jumpForce = 12.5f;
                jellyPadAdjustment = 1.1f;
                doubleJumpAdjustment = 1f;
            }

            if (Input.GetKeyDown(KeyCode.Keypad2))
            {
                print("Gravity set to mode 2");
                playerAirGravity = 39f;
                jumpForce = 14.5f;
                jellyPadAdjustment = 1.37f;
                doubleJumpAdjustment = 1.2f;
            }
        }
    }

    /// <summary>
    /// Called every FixedUpdate, even while paused or frozen. It acts once, when health is at 0 and
    /// Dead is false; Dead is set last, so later calls do nothing.
    /// </summary>
    public void GameOver()
    {
        if (player_hp <= 0)
        {
            if (!Dead)
            {
                MainScr.sys_combatpaused = 5;

                if (attack_instance != null)
                {
                    Destroy(attack_instance);
                }

                // Forward extra velocity is cleared so the body does not keep sliding during the
                // death animation.
                forwardExtraVelocity = Vector3.zero;

                invincibility_frames = 0;

                model.transform.gameObject.SetActive(true);

                gc.active = false;
                gc2.active = false;
                gc3.active = false;

                // SetHurtFace shows the hurt face. hurt_color then becomes white with alpha 0, so
                // the later fade in Timers goes to white rather than red.
                SetHurtFace();
                hurt_color = new Color(1, 1, 1, 0);

                Shader.SetGlobalColor("_PlayerHurtColor", hurt_color);

                dead_step = 0;
                HotBreath.HotBreathActive = false;

                SetWeapon(-1);

                ForestFog fogObj = MainScr.MainCameraObj.GetComponent<ForestFog>();
                fogObj.enabled = false;
                fogObj.active = false;

                CameraScript.maxDistance = 4;

                forceCombatIdle = false;

                BossHPBarScr.BossEnemyComponent = null;
                BossHPBarScr.active = false;

                if (perfectdodgefx_instance != null)
                {
                    Destroy(perfectdodgefx_instance.gameObject);
                }

                // The death effect is parented to the player so it follows the body.
                deathfxInstance = Instantiate(deathfxPrefab) as GameObject;
                deathfxInstance.transform.position = transform.position;
                deathfxInstance.transform.SetParent(transform);

                CameraScript.resetScreenShake();
                CameraScript.shakeScreen(30, 10, 0, 30);
                CameraScript.lockOnTarget = null;

                FranChat.Disable();

                FogParticleManager.ResetFog();

                MainScr.currentArea = 0;

                CameraScript.FollowPlayer = false;

                anim.SetBool("Dead", true);
                anim.Play("PlayerDeath", -1, 0);

                // Locking position stops gravity and movement for the rest of the sequence.
                LockedPosition = true;

                MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
                MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);

                MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[2], AudioHandler.AudioType.SFX);

                // Cutscene mode blocks OnTriggerStay damage and horizontal input from here on.
                MainScr.sys_cutscene = 1;

                ItemNotifications.text = string.Empty;
                ItemNotifications.icon = null;
                ItemNotifications.active = false;

                TutorialMessage.visible = false;

                MainScr.GameHUDObj.transform.gameObject.SetActive(false);

                // Clearing status effects also rebuilds attributes and resets buffs, so a poison
                // tick cannot keep draining after death.
                ClearStatusEffects();

                SaveLoad.UpdatePlaytime(MainScr.saveSlot);

                Dead = true;
            }
        }
    }

    /// <summary>
    /// Static so pickups can call it without a reference; it finds the player through
    /// MainScr.PlayerObj.
    /// </summary>
    public static void AddMoney(float money)
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        for (int i = 0; i < player.MunnyFx.Length; i++)
        {
            player.MunnyFx[i].Play();
        }

        // "xpupplus" is checked last, so with both items equipped the multiplier is 2 rather than
        // a product; silence disables both.
        float moneyMultiplier = 1;

        if (GameData.inventory.IsEquipped("xpup") && !HasStatusEffect(StatusEffectType.SILENCE))
        {
            moneyMultiplier = 1.15f;
        }

        if (GameData.inventory.IsEquipped("xpupplus") && !HasStatusEffect(StatusEffectType.SILENCE))
        {
            moneyMultiplier = 2f;
        }

        // Example: 10 money with "xpup" and MomoEvent[100] = 1 gives 10 × 1.15 × 1.5 = 17.25,
        // which rounds to 17. A value of 0 at index 100 leaves that factor at 1.
        int trueMoneyAmount = (int)Mathf.Round(money * moneyMultiplier * (1 + (GameData.current.MomoEvent[100] / 2f)));

        // At level 99 neither player_money nor MomoEvent[7] grows, but the HUD count, the size pop
        // and the sound still run.
        if (player_level < 99)
        {
            player_money += trueMoneyAmount;

            GameData.current.MomoEvent[7] += trueMoneyAmount;
        }

        // The ink counter only shows the gain while the first item HUD element is visible.
        if (player.IH.IsVisible(0))
        {
            MainScr.HUDMain.inkCollectText.AddInk(trueMoneyAmount);
        }

        MoneyDisplay.SizeMode = 1;

        player.PlaySFX(16);
    }

    /// <summary>
    /// Shuts gameplay down like GameOver, without the death effects or health check. It also marks
    /// a scene load in progress, and leaves Dead and health unchanged.
    /// </summary>
    public void GameEnd()
    {
        invincibility_frames = 0;

        gc.active = false;
        gc2.active = false;
        gc3.active = false;

        dead_step = 0;

        CameraScript.maxDistance = 4;

        forceCombatIdle = false;

        BossHPBarScr.BossEnemyComponent = null;
        BossHPBarScr.active = false;

        if (perfectdodgefx_instance != null)
        {
            Destroy(perfectdodgefx_instance.gameObject);
        }

        CameraScript.resetScreenShake();
        CameraScript.lockOnTarget = null;

        FogParticleManager.ResetFog();

        MainScr.currentArea = 0;

        CameraScript.FollowPlayer = false;

        LockedPosition = true;

        MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
        MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);

        MainScr.sys_cutscene = 1;
        MainScr.sys_scene_loading = 1;

        ItemNotifications.text = string.Empty;
        ItemNotifications.icon = null;
        ItemNotifications.active = false;

        TutorialMessage.visible = false;

        MainScr.GameHUDObj.transform.gameObject.SetActive(false);

        ClearStatusEffects();
    }

    /// <summary>
    /// Sets forwardSpeedPower for this step. Rolls, quick spells, climbing and ground attacks stop
    /// it at once. With input it rises by 21 per dT unit, so reaching 5 from rest takes dT summing
    /// to about 0.24. Without input it falls by 60 per unit, or by 21 while the brake clip plays.
    /// </summary>
    void CalculateForwardSpeed()
    {
        if (anim.GetBool("Rolling") || anim.GetBool("QuickSpell"))
        {
            forwardSpeedPower = 0;
            forwardSpeed = forwardSpeedPower;
        }
        else if (climbing)
        {
            forwardSpeedPower = 0;
            forwardSpeed = forwardSpeedPower;
        }
        else if (attacking && Grounded)
        {
            forwardSpeedPower = 0;
            forwardSpeed = forwardSpeedPower;
        }
        else if (!anim.GetBool("Rolling") && !anim.GetBool("QuickSpell") && !Dead)
        {
            // Only air attacks reach here while attacking, so air attacks keep horizontal control.
            if (!attacking || (attacking && !Grounded))
            {
                if (axisDistance > 0)
                {

                    forwardSpeedPower = Mathf.MoveTowards(forwardSpeedPower, MaxForwardSpeedPower, 21 * DeltaTimeGetter.dT);
                    forwardSpeed = forwardSpeedPower;

                    walking = false;
                }
                else if (axisDistance <= 0)
                {
                    moving = 0;

                    RunDust = false;

                    // The brake clip starts only when stopping from full speed on the ground, and
                    // not while hurt or in a hard landing.
                    if (forwardSpeed >= MaxForwardSpeedPower && Grounded && !hurt && !anim.GetBool("HardLanding"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerBrake") && !climbing)
                        {
                            anim.Play("PlayerBrake", -1, 0f);
                        }
                    }

                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerBrake")) //Look for when we are braking to work another deceleration rate
                    {
                        forwardSpeedPower = Mathf.MoveTowards(forwardSpeedPower, 0, 21 * DeltaTimeGetter.dT);
                    }
                    else
                    {
                        forwardSpeedPower = Mathf.MoveTowards(forwardSpeedPower, 0, 60 * DeltaTimeGetter.dT);
                    }

                    forwardSpeed = forwardSpeedPower;

                }
            }
        }
    }

    /// <summary>
    /// Called once per unpaused FixedUpdate, before movement. Each tick counter falls by dT·60, so
    /// a value of 15 runs out once dT has summed to 0.25. Status effect durations fall by dT
    /// itself.
    /// </summary>
    void Timers()
    {
        GeneralStep += 1 * DeltaTimeGetter.dT * 60;

        if (Dead)
        {
            // Replays the death clip if something else replaced it, and keeps the cutscene flag on
            // while dead.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerDeath"))
            {
                anim.Play("PlayerDeath", -1, 0f);
            }
            dead_step += 1 * DeltaTimeGetter.dT * 60;

            MainScr.sys_cutscene = 1;
        }
        else
        {
            dead_step = 0;
        }

        // After 60 ticks the tint's alpha rises by 0.05 per tick, reaching opaque about 20 ticks
        // later.
        if (dead_step > 60)
        {
            float colorStep = 0.05f;
            hurt_color.a = Mathf.MoveTowards(hurt_color.a, 1, colorStep * 60 * DeltaTimeGetter.dT);

            Shader.SetGlobalColor("_PlayerHurtColor", hurt_color);
        }

        // Lerping by a fraction of 0.57·dT each step approaches 1 without reaching it; at dT =
        // 1/60 about 1 percent of the remainder goes per step.
        if (dead_step > 10)
        {
            dissolve = Mathf.Lerp(dissolve, 1f, 0.57f * DeltaTimeGetter.dT);
            Shader.SetGlobalFloat("_PlayerDissolve", dissolve);
        }

        // Runs once, after 7 ticks. Post-processing profiles are dropped, camera zoom and NPCs are
        // reset, the active scene is unloaded and unused assets are freed.
        if (dead_step > 7 && !DeadCheck2)
        {
            MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;
            MainScr.PerspectiveCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;

            MainScr.CameraScript2D.ResetCameraZoom();

            MainScr.ResetAllNPCS();

            Scene currentScene = SceneManager.GetActiveScene();

            SceneManager.UnloadScene(currentScene);

            Resources.UnloadUnusedAssets();

            DeadCheck2 = true;
        }

        // The game over screen appears at 180 ticks, and a sound follows at 200.
        if (dead_step > 180 && !DeadCheck)
        {
            MainScr.GameOverScreenObj.transform.gameObject.SetActive(true);
            DeadCheck = true;
        }

        if (dead_step > 200 && !DeadCheck3)
        {
            PlaySFX(29);
            DeadCheck3 = true;
        }

        if (forceCombatIdle)
        {
            if (!anim.GetBool("Combat"))
            {
                anim.SetBool("Combat", true);
            }
        }
        else
        {
            if (combatIdleTimer > 0)
            {
                anim.SetBool("Combat", true);
                combatIdleTimer = Mathf.MoveTowards(combatIdleTimer, 0, DeltaTimeGetter.dT * 60 * 1f);
            }
            else
            {
                anim.SetBool("Combat", false);
            }
        }

        // Silence cancels the buff on the spot; otherwise the timer ticks down, and reaching zero
        // calls ResetBuffs to stop the buff particles.
        if (attackBuffTimer > 0)
        {
            if (HasStatusEffect(StatusEffectType.SILENCE))
            {
                attackBuffTimer = 0;
            }
            else
            {
                attackBuffTimer = Mathf.MoveTowards(attackBuffTimer, 0, DeltaTimeGetter.dT * 60);
            }
            if (attackBuffTimer <= 0)
            {
                ResetBuffs();
            }
        }

        if (WarpSlashTimer > 0)
        {
            WarpSlashTimer = Mathf.MoveTowards(WarpSlashTimer, 0, DeltaTimeGetter.dT * 60);
        }

        // The model hidden for the air dash reappears once the timer runs out. The check flag
        // keeps this from showing it again every step.
        if (WarpSlashTimer <= 0 && !WarpSlashTimerCheck)
        {
            model.transform.gameObject.SetActive(true);
            WarpSlashTimerCheck = true;
        }

        if (dashCounterTimer > 0)
        {
            dashCounterTimer = Mathf.MoveTowards(dashCounterTimer, 0, DeltaTimeGetter.dT * 60);
        }

        if (jumpTimer > 0)
        {
            jumpTimer = Mathf.MoveTowards(jumpTimer, 0, DeltaTimeGetter.dT * 60);
        }

        if (jumpBuffer > 0)
        {
            jumpBuffer = Mathf.MoveTowards(jumpBuffer, 0, DeltaTimeGetter.dT * 60);
        }

        if (ignoreTimer > 0)
        {
            ignoreTimer = Mathf.MoveTowards(ignoreTimer, 0, DeltaTimeGetter.dT * 60);
        }

        if (canActTimer > 0)
        {
            canActTimer = Mathf.MoveTowards(canActTimer, 0, DeltaTimeGetter.dT * 60);
        }

        // canAct comes back only when both the air-parry window and canActTimer are zero. The same
        // point ends the QuickSpell animator flag, so a spell's pose lasts its lockout.
        if (doubleTapTimer > 0)
        {
            doubleTapTimer = Mathf.MoveTowards(doubleTapTimer, 0, DeltaTimeGetter.dT * 60);
        }
        else
        {
            if (canActTimer <= 0)
            {
                if (anim.GetBool("QuickSpell"))
                {
                    anim.SetBool("QuickSpell", false);
                }
                if (canAct == false)
                {
                    canAct = true;
                }
            }
        }

        // When the cooldown given to SetAttacking runs out, the attack ends and the face returns
        // to normal.
        if (attacking == true)
        {

            attacking_cooldown = Mathf.MoveTowards(attacking_cooldown, 0, 1 * DeltaTimeGetter.dT * 60);

            if (attacking_cooldown <= 0)
            {
                SetStandardFace();
                SetAttacking(false, 0);
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLongIdle") && MainScr.sys_cutscene.Equals(0))
        {
            idleTimer += 1 * DeltaTimeGetter.dT * 60;

            // 268 ticks in idle switch to the long idle and hide the weapon.
            if (idleTimer > 268)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLongIdle"))
                {
                    SetWeapon(-1);
                    anim.Play("PlayerLongIdle", -1, 0f);
                }
            }
            // Butterflies start at 360 ticks for the first character only. SpawnedButterfly stops
            // them being activated again on every step.
            if (idleTimer > 360 && (int)PlayerChar == 0 && !SpawnedButterfly)
            {
                for (int i = 0; i < ButterflyFx.Length; i++)
                {
                    ButterflyFx[i].active = true;
                }

                SpawnedButterfly = true;
            }
        }

        // Leaving both idle states, or entering a cutscene, resets the idle count and turns off
        // any butterflies.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle") && !anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLongIdle") || MainScr.sys_cutscene.Equals(1))
        {
            if (SpawnedButterfly)
            {
                for (int i = 0; i < ButterflyFx.Length; i++)
                {
                    ButterflyFx[i].active = false;
                }
            }
            idleTimer = 0;
            SpawnedButterfly = false;
        }

        // When the grace ticks run out, the chain resets to its first hit.
        if (combo_grace > 0)
        {
            combo_grace = Mathf.MoveTowards(combo_grace, 0, 1 * DeltaTimeGetter.dT * 60);

            if (combo_grace <= 0)
            {
                combo = 0;
                heavycombo = 0;
                combo_grace = 0;
                SetAttacking(false, 0);
                SetWeapon(-1);
            }
        }

        // Collision between layers 8 and 17 is switched off when a roll starts. Re-enabling it on
        // every step while dodge is at zero ends that.
        if (dodge > 0)
        {
            dodge -= 1 * DeltaTimeGetter.dT * 60;
        }
        else if (dodge <= 0)
        {
            Physics.IgnoreLayerCollision(8, 17, false);
            dodge = 0;
        }

        // When the roll's travel time ends, the Rolling animator flag is cleared.
        if (dodgeVelocityTimer > 0)
        {
            dodgeVelocityTimer -= 1 * DeltaTimeGetter.dT * 60;
        }
        else if (dodgeVelocityTimer <= 0)
        {
            if (anim.GetBool("Rolling"))
            {
                anim.SetBool("Rolling", false);
            }
            dodgeVelocityTimer = 0;
        }

        // Flicker: the tint alpha is (ticks mod 20) / 20, a sawtooth falling from near 1 to 0
        // every 20 ticks; 85 ticks left give 0.25. Once the ticks run out the alpha is zeroed
        // unless dead, where the death fade owns it.
        if (invincibility_frames <= 0)
        {
            invincibility_frames = 0;
            if (!Dead)
            {
                hurt_color.a = 0;
            }
        }
        else
        {
            invincibility_frames -= 1 * DeltaTimeGetter.dT * 60;

            hurt_color.a = (invincibility_frames % 20) / 20;

            Shader.SetGlobalColor("_PlayerHurtColor", hurt_color);
        }

        if (hurtTimer > 0)
        {
            hurtTimer = Mathf.MoveTowards(hurtTimer, 0, DeltaTimeGetter.dT * 60);
            if (hurtTimer <= 0)
            {
                SetStandardFace();
            }
        }

        // For each threshold entry the active time runs down first, and only then the duration,
        // both in dT units.
        foreach (var status in status_thresholds)
        {
            if (status.active > 0f)
            {
                status.active = Mathf.MoveTowards(status.active, 0, DeltaTimeGetter.dT);
            }
            else if (status.duration > 0)
            {
                status.duration = Mathf.MoveTowards(status.duration, 0, DeltaTimeGetter.dT);
            }
        }

        // Walks backwards so RemoveAt does not skip the following entry. An expired effect is
        // removed and attributes are rebuilt, since curse and silence change stats and item
        // states.
        for (int i = status_effects.Count - 1; i >= 0; i--)
        {
            StatusEffect ef = status_effects[i];

            ef.duration -= DeltaTimeGetter.dT;

            if (ef.duration <= 0)
            {
                status_effects.RemoveAt(i);

                MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
            }
            else
            {
                ef.timer += DeltaTimeGetter.dT;
                // ef.timer grows by dT and fires each time it passes ef.active, keeping the
                // remainder. Each poison firing costs ceil(4 percent of maximum health), 12 at
                // 300, and cancels a boss's item drop.
                if (ef.timer > ef.active)
                {
                    ef.timer %= ef.active;
                    if (ef.type == StatusEffectType.POISON)
                    {
                        player_hp -= Mathf.Ceil(player_maxhp * 0.04f);
                        player_hp2 = player_hp;
                        if (BossHPBarScr.BossEnemyComponent != null)
                        {
                            BossHPBarScr.BossEnemyComponent.BossDropItem = false;
                        }
                    }
                }
            }
        }

        if (climbingDelay > 0)
        {
            climbingDelay = Mathf.MoveTowards(climbingDelay, 0, DeltaTimeGetter.dT * 60);
        }

        if (mountDelay > 0)
        {
            mountDelay = Mathf.MoveTowards(mountDelay, 0, DeltaTimeGetter.dT * 60);
        }

        // At dT = 1/60 the fraction is 0.1, so knockback loses a tenth of its remaining speed per
        // step.
        extraVelocity = Vector3.Lerp(extraVelocity, Vector3.zero, 6 * DeltaTimeGetter.dT);

        if (MainScr.sys_cutscene == 0)
        {
            forwardExtraVelocity = Vector3.Lerp(forwardExtraVelocity, Vector3.zero, 30 * DeltaTimeGetter.dT);
        }
    }

    /// <summary>
    /// Counts down every buffered input and the jump hold timer in ticks. FixedUpdate calls it
    /// before Timers, and only when not paused or frozen.
    /// </summary>
    void InputQueueTimers()
    {
        for (int i = 0; i < inputQueue.Length; i++)
        {
            if (inputQueue[i] > 0) {
                inputQueue[i] = Mathf.MoveTowards(inputQueue[i], 0, DeltaTimeGetter.dT * 60);
            }
        }

        jumpHoldTimer = Mathf.MoveTowards(jumpHoldTimer, 0, DeltaTimeGetter.dT * 60);
    }

    /// <summary>
    /// Order matters. Timers run first, then level-up and death checks, health clamps and animator
    /// speed. Charged attacks, melee, item use and the ladder, ground or air movement follow.
    /// Animator parameters, passive item timers, attribute rechecks and the boundary clamp come
    /// last.
    /// </summary>
    private void FixedUpdate()
    {
        // Taken before any movement, so readers during this step see where the player started it.
        Platformer3DCurrentPos = this.transform.position;

        if (fixZPos)
        {
            Vector3 mask = transform.position;
            mask.z = -100;
            transform.position = mask;
        }

        // Picks up a CharacterController added after Awake.
        if (charactercontroller == null && this.GetComponent<CharacterController>() != null) //This is for future KIT compatibility
        {
            charactercontroller = this.GetComponent<CharacterController>();
        }

        if (!MainScr.isGlobalPaused() && !frozen)
        {
            // "Attack" is reset each step, so a value set by an attack below lasts only for this
            // step's animator update.
            anim.SetInteger("Attack", 0);
        
            InputQueueTimers();
            Timers();

            // A level-up fires when player_money reaches player_maxxp below level 99. It plays
            // rumble, a text pop-up 2.5 above the player and the particles before calling
            // MainScr.LevelUp.
            if (player_money >= player_maxxp && player_level < 99)
            {
                Controller.setRumble(0.5f, 0.5f, 0.15f, 0);
                Vector3 divider = new Vector3(0, 2.5f, 0);
                MainScr.GameHUDObj.GetComponent<HUDMain>().CreateLevelUpFX(MainScr.GetString("sys_dia25"), this.gameObject, transform.position + divider);
                for (int i = 0; i < LevelUpFX.Length; i++)
                {
                    LevelUpFX[i].Play();
                }

                MainScr.LevelUp(3);
            }

            // At the level cap money is held at player_maxxp.
            if (player_level == 99)
            {
                player_money = player_maxxp;
            }
        }

        
        // Runs whether or not the game is paused, so death starts even during a pause.
        GameOver();


        // A negative maximum would give Clamp a range whose minimum is above its maximum.
        if (player_maxhp < 0)
        {
            player_maxhp = 0;
        }

        player_hp = Mathf.Clamp(player_hp, 0, player_maxhp);

        player_hp2 = Mathf.Clamp(player_hp2, 0, player_maxhp);

        // Animator speed 0 freezes animation while paused. Walking halves the run-back clip and
        // slows the side runs to 75 percent.
        if (MainScr.isGlobalPaused())
        {
            anim.speed = 0;
        }
        else
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerRunBack"))
            {
                animSpeed = 1 - 0.5f * (walking ? 1 : 0);
            }
            else if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerRunSideLeft"))
            {
                animSpeed = (1 - 0.25f * (walking ? 1 : 0));
            }
            else if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerRunSideRight"))
            {
                animSpeed = (1 - 0.25f * (walking ? 1 : 0));
            }
            else if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderClimb") && anim.GetInteger("Climbing") > 0)
            {
                animSpeed = 1;
            }
            else
            {
                animSpeed = 1;
            }
            anim.speed = animSpeed;
        }

        // jumpDownCheck: 0 means no down input, 1 means down is held on the ground, and 2 means a
        // jump press with down held on a ghost platform became a drop-through.
        bool oldCrouch = crouching;
        int jumpDownCheck = 0;

        // Kept to spot the step on which the player leaves the ground.
        bool oldGrounded = Grounded;

        if (charactercontroller != null && !frozen)
        {
            Grounded = charactercontroller.isGrounded;

            // Cleared each step; the ground branch sets it again while down is held, so crouch
            // ends as soon as the player is airborne or releases down.
            crouching = false;

            // Adds fixedDeltaTime while airborne, capped at fallDelay, and resets on the ground.
            if (!charactercontroller.isGrounded)
            {
                fallStep = Mathf.MoveTowards(fallStep, fallDelay, Time.fixedDeltaTime);
            } else
            {
                fallStep = 0f;
            }

            Item keyItem = GameData.inventory.GetEquippedKeyItem();

            
            // The charge meter runs only when MomoEvent[236] is 1 and the equipped key item still
            // has a charged attack with an amount above zero.
            bool isKeyItemCharged = false;

            if (GameData.current.MomoEvent[236] == 1 && keyItem != null)
            {
                ChargedAttack keyItemChargeAttackInfo = keyItem.GetChargedAttackInfo();
                if (keyItemChargeAttackInfo != null)
                {
                    if (keyItemChargeAttackInfo.amount > 0)
                    {
                        isKeyItemCharged = true;
                    }
                }
            }
            

            // Charging needs melee held, freedom to act, no climbing, a charged key item and a
            // meter at zero or above; it adds 60·dT, one per tick.
            if (Controller.isButtonDown(Controller.Keys.MeleeAttack) && canAct && !climbing && !ActionLock() && isKeyItemCharged && charge_step >= 0f)
            {
                charge_step += 60 * DeltaTimeGetter.dT;
            }

            // A negative meter climbs back toward zero whether or not melee is held.
            if (charge_step < 0)
            {
                charge_step += 60 * DeltaTimeGetter.dT;
            }

            if (charge_step > -1 && !charge_check5 && chargeCooldown)
            {
                chargeCooldown = false;
                charge_check5 = true;
            }

            if (charge_step > 10)
            {
                if (!chargeFx.isPlaying)
                {
                    chargeFx.Play();
                }
                if (!chargeFx2.isPlaying)
                {
                    chargeFx2.Play();
                }
                if (!chargeFx3.isPlaying)
                {
                    chargeFx3.Play();
                }
            }

            if (charge_step > 15 && GameData.current.MomoEvent[236] == 1)
            {
                if (!charge_check2)
                {
                    PlaySFX(5);
                    charge_check2 = true;
                }

                if (!chargeFx4.isPlaying)
                {
                    chargeFx4.Play();
                }
            }

            // Releasing after more than 16 ticks fires the key item's charged attack. attackID 0
            // is a thrust on the ground or in the air; attackID 1 hides the model and spawns
            // prefab 16. Each use takes one from the item's amount.
            if (Controller.isButtonReleased(Controller.Keys.MeleeAttack) && GameData.current.MomoEvent[236] == 1 && canAct && !climbing && !ActionLock() && charge_step > 16)
            {
                ChargedAttack keyItemChargeAttackInfo = null;

                if (keyItem != null)
                {
                    keyItemChargeAttackInfo = keyItem.GetChargedAttackInfo();
                }

                if (keyItemChargeAttackInfo != null)
                {
                    if (keyItemChargeAttackInfo.attackID == 0)
                    {
                        // On the ground, velocities are cleared but the combo is kept, with a
                        // 40-tick lockout scaled by act_attack_multiplier. In the air, velocities
                        // are halved, vertical speed is zeroed and the lockout is 34.
                        if (charactercontroller.isGrounded)
                        {
                            ClearVelocities(false);
                            SetAttacking(true, 35);
                            anim.Play("PlayerAttackThrust", -1, 0f);
                            canActTimer = 40 * act_attack_multiplier;
                        }
                        else
                        {
                            canActTimer = 34 * act_attack_multiplier;
                            ReduceVelocities(2);
                            fallTime = 0;
                            SetAttacking(true, dismountDelayTop);
                            anim.Play("PlayerAirThrust", -1, 0f);
                        }
                        anim.SetBool("Crouch", false);
                        SetWeapon(0);
                        facingDirection.x = intendedFacingDirection.x;
                        anim.SetInteger("Attack", 1);
                        // Facing is taken from the intended direction so the thrust goes where the
                        // input points.
                        AttackMove(axisDistance, playerDirection, 60);
                        SpawnAttack(18);

                        if (chargeFx.isPlaying)
                        {
                            chargeFx.Stop();
                        }
                        if (chargeFx2.isPlaying)
                        {
                            chargeFx2.Stop();
                        }
                        if (chargeFx3.isPlaying)
                        {
                            chargeFx3.Stop();
                        }
                        if (chargeFx4.isPlaying)
                        {
                            chargeFx4.Stop();
                        }
                        if (chargeFx6.isPlaying)
                        {
                            chargeFx6.Stop();
                        }

                        charge_check1 = false;
                        charge_check2 = false;
                        charge_check3 = false;
                        charge_check4 = false;
                        charge_check5 = false;

                        canAct = false;
                        combo_grace = 60;

                        keyItemChargeAttackInfo.amount -= 1;
                        IH.Refresh(2);
                    }
                    else if (keyItemChargeAttackInfo.attackID == 1)
                    {
                        // Locks the player in place with the model hidden, 180 invulnerable ticks
                        // and a 200-tick action lock. The spawned object sits one unit up and one
                        // unit ahead.
                        LockedPosition = true;
                              
                        animMovement.StopAnimation();

                        AirDashCheck = false;

                        model.transform.gameObject.SetActive(false);
                        ShunpoFx.Play();
                        anim.SetInteger("Attack", 4);
                        SetAttacking(true, 30);
                        ResetCombo();
                        canAct = false;

                        invincibility_frames = 180;
                        canActTimer = 200;

                        if (chargeFx.isPlaying)
                        {
                            chargeFx.Stop();
                        }
                        if (chargeFx2.isPlaying)
                        {
                            chargeFx2.Stop();
                        }
                        if (chargeFx3.isPlaying)
                        {
                            chargeFx3.Stop();
                        }
                        if (chargeFx4.isPlaying)
                        {
                            chargeFx4.Stop();
                        }
                        if (chargeFx5.isPlaying)
                        {
                            chargeFx5.Stop();
                        }
                        if (chargeFx6.isPlaying)
                        {
                            chargeFx6.Stop();
                        }

                        charge_check1 = false;
                        charge_check2 = false;
                        charge_check3 = false;
                        charge_check4 = false;
                        charge_check5 = false;

                        GameObject spiritinst = (GameObject)Instantiate(attack_prefab[16]);
                        Vector3 calc = transform.position + 1 * transform.up + facingDirection;
                        spiritinst.transform.position = calc;
                        // Damage modifiers are applied to the spawned object here, since it does
                        // not go through SpawnAttack.
                        spiritinst.GetComponent<PlayerDamage>().ApplyDamageMods();

                        PlaySFX(19);

                        keyItemChargeAttackInfo.amount -= 1;
                        IH.Refresh(2);
                    }
                }
            }

            // Letting go of melee without firing stops the charge effects and drops a positive
            // meter to 0, keeping any negative cooldown.
            if (!Controller.isButtonDown(Controller.Keys.MeleeAttack))
            {
                if (chargeFx.isPlaying)
                {
                    chargeFx.Stop();
                }
                if (chargeFx2.isPlaying)
                {
                    chargeFx2.Stop();
                }
                if (chargeFx3.isPlaying)
                {
                    chargeFx3.Stop();
                }
                if (chargeFx4.isPlaying)
                {
                    chargeFx4.Stop();
                }
                if (chargeFx5.isPlaying)
                {
                    chargeFx5.Stop();
                }

                charge_check1 = false;
                charge_check2 = false;
                charge_check3 = false;
                charge_check4 = false;
                charge_check5 = false;

                if (charge_step > 0)
                {
                    charge_step = 0;
                }
            }

            // A held Left or Right key overrides the stick; holding both gives 0, which keeps the
            // stick value.
            rawAxisDirection = new Vector3(Controller.ThumbStickL.x, 0.0f, 0f);

            int newKeyAxis =
                (Controller.isButtonDown(Controller.Keys.Right) ? 1 : 0) -
                (Controller.isButtonDown(Controller.Keys.Left) ? 1 : 0);

            if (newKeyAxis != 0)
            {
                rawAxisDirection.x = newKeyAxis;
            }

            axisDirection = rawAxisDirection;

            // Buffering uses SoftActionLock, so presses during an attack or a hit are kept: 10
            // ticks for the first character, 20 for the second.
            if (Controller.isButtonPressed(Controller.Keys.MeleeAttack) && !climbing && !SoftActionLock())
            {
                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                {
                    inputQueue[0] = inputQueueDuration[0];
                }
                else
                {
                    inputQueue[0] = inputQueueDuration[4];
                }
                inputQueueDirection[0] = axisDirection.x;
            }

            // Runs on a fresh press or while a buffered press is still live, but only when
            // ActionLock allows; otherwise the buffer keeps ticking down.
            if (Controller.isButtonPressed(Controller.Keys.MeleeAttack) || inputQueue[0] > 0)
            {
                if (canAct && !climbing && !ActionLock())
                {

                    if (inputQueue[0] > 0) //Old input direction (for buffered inputs)
                    {
                        axisDirection.x = inputQueueDirection[0];
                    }

                    inputQueue[0] = 0; //Cancel the rest

                    anim.SetBool("Crouch", false);

                    // The stick must pass ±0.5 to turn the attack; smaller values keep the current
                    // facing.
                    if (axisDirection.x >= 0.5f)
                    {
                        intendedFacingDirection.x = 1f;
                    }
                    else if (axisDirection.x <= -0.5f)
                    {
                        intendedFacingDirection.x = -1f;
                    }

                    facingDirection.x = intendedFacingDirection.x;

                    charge_check1 = false;
                    charge_check2 = false;
                    charge_check3 = false;
                    charge_check4 = false;
                    charge_check5 = false;

                    // Starting a combo hit drops any positive charge meter.
                    if (charge_step > 0)
                    {
                        charge_step = 0;
                    }

                    // The chain runs 0, 1, 2, 3. The first hit works on the ground and in the air;
                    // the second and the finisher only on the ground, so later presses in the air
                    // are consumed without effect.
                    if (dashCounterTimer <= 0)
                    {
                         if (combo == 0)
                         {
                            if (charactercontroller.isGrounded)
                            {
                                // false keeps combo and the current hitbox; SpawnAttack replaces
                                // the hitbox anyway.
                                ClearVelocities(false);
                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    if (SwordID == 1 || SwordID == 11)
                                    {
                                        SetAttacking(true, 15);
                                        anim.Play("PlayerAttack1B", -1, 0f);
                                        canAct = false;
                                        canActTimer = 15 * act_attack_multiplier;
                                        SpawnAttack(38);
                                    }
                                    else
                                    {
                                        SetAttacking(true, 15);
                                        anim.Play("PlayerAttack1", -1, 0f);
                                        canAct = false;
                                        canActTimer = 11 * act_attack_multiplier;
                                        SpawnAttack(3);
                                    }
                                }
                                else
                                {
                                    SetAttacking(true, 15);
                                    anim.Play("AlmuAttack1", -1, 0f);
                                    canAct = false;
                                    canActTimer = 11 * act_attack_multiplier;
                                    SpawnAttack(34);
                                }
                            }
                            else
                            {
                                // An air first hit resets fallTime, so it cannot count toward a
                                // hard landing, and forces the animator into its air state.
                                fallTime = 0;
                                anim.SetBool("Grounded", false);
                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    if (SwordID == 1 || SwordID == 11)
                                    {
                                        SetAttacking(true, 40);
                                        anim.Play("PlayerAirAttack1B", -1, 0f);
                                        canAct = false;
                                        canActTimer = 11 * act_attack_multiplier;
                                        SpawnAttack(40);
                                    }
                                    else
                                    {
                                        SetAttacking(true, 30);
                                        anim.Play("PlayerAirAttack1", -1, 0f);
                                        canAct = false;
                                        canActTimer = 11 * act_attack_multiplier;
                                        SpawnAttack(30);
                                    }
                                }
                                else
                                {
                                    SetAttacking(true, 30);
                                    anim.Play("AlmuAirAttack1", -1, 0f);
                                    canAct = false;
                                    canActTimer = 15 * act_attack_multiplier;
                                    SpawnAttack(37);
                                }
                            }
                            anim.SetInteger("Attack", 1);
                            AttackMove(axisDistance, playerDirection, 60);

                            if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                            {
                                SetWeapon(0);
                            }

                            // 60 ticks to press again for the second hit.
                            combo += 1;

                            combo_grace = 60;
                        }
                        else if (combo == 1 && combo_grace > 0)
                        {
                            if (charactercontroller.isGrounded)
                            {
                                ClearVelocities(false);
                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    if (SwordID == 1 || SwordID == 11)
                                    {
                                        SetAttacking(true, 30);
                                        anim.Play("PlayerAttack2B", -1, 0f);
                                        canAct = false;
                                        canActTimer = 24 * act_attack_multiplier;
                                        SpawnAttack(39);

                                        // The B sword's second hit moves combo from 1 to 3 with 25
                                        // ticks of grace, ending the chain after two hits.
                                        combo += 2;
                                        combo_grace = 25;
                                    }
                                    else
                                    {
                                        SetAttacking(true, 15);
                                        anim.Play("PlayerAttack2", -1, 0f);
                                        canAct = false;
                                        canActTimer = 12 * act_attack_multiplier;
                                        SpawnAttack(4);

                                        combo += 1;

                                        combo_grace = 60;
                                    }
                                }
                                else
                                {
                                    SetAttacking(true, 15);
                                    anim.Play("AlmuAttack2", -1, 0f);
                                    canAct = false;
                                    canActTimer = 24 * act_attack_multiplier;
                                    SpawnAttack(35);

                                    combo += 1;

                                    combo_grace = 60;
                                }
                                anim.SetInteger("Attack", 2);
                                AttackMove(axisDistance, playerDirection, 60);

                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    SetWeapon(0);
                                }
                            }
                        }
                        else if (combo == 2 && combo_grace > 0)
                        {
                            if (charactercontroller.isGrounded)
                            {

                                ClearVelocities(false);
                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    anim.Play("PlayerAttack4", -1, 0f);
                                    SpawnAttack(6);
                                    canAct = false;
                                    canActTimer = 22 * act_attack_multiplier;
                                }
                                else
                                {
                                    anim.Play("AlmuAttack4", -1, 0f);
                                    SpawnAttack(36);
                                    canAct = false;
                                    canActTimer = 22 * act_attack_multiplier;
                                }
                                anim.SetInteger("Attack", 4);
                                SetAttacking(true, 30);
                                AttackMove(axisDistance, playerDirection, 60);

                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    SetWeapon(0);
                                }
                                    
                                // The finisher leaves combo at 3 with 35 ticks of grace; when that
                                // runs out, Timers resets it to 0.
                                combo += 1;

                                combo_grace = 35;
                            }
                        }
                    }
                }
            }

            // Switching item slots works while attacking or hurt; only LockedPosition blocks it.
            if (Controller.isButtonPressed(Controller.Keys.SwitchItemL) && !LockedPosition)
            {
                ItemHUD.activeItemOffsetPos = dismountDelayTop;
                MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[14], AudioHandler.AudioType.SFX);
                GameData.inventory.PreviousActiveSlot();
                IH.Refresh(1);
            }
            else if (Controller.isButtonPressed(Controller.Keys.SwitchItemR) && !LockedPosition)
            {
                ItemHUD.activeItemOffsetPos = dismountDelayTop;
                MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[14], AudioHandler.AudioType.SFX);
                GameData.inventory.NextActiveSlot();
                IH.Refresh(1);
            }

            // Summon toggles FranChat for the first character outside boss fights, cutscenes,
            // pauses and locks, and only while MomoEvent[275] is 0. The message key is built from
            // MomoEvent[9], and MomoEvent[10] is passed with it.
            if (Controller.isButtonPressed(Controller.Keys.Summon) && (int)PlayerChar == 0 && !BossHPBarScr.active && GameData.current.MomoEvent[275] == 0 && MainScr.sys_cutscene == 0 && !LockedPosition && !MainScr.isGlobalPaused())
            {
                if (!FranChat.active)
                {
                    string franChatNotifString = "franchat_" + GameData.current.MomoEvent[9];
                    FranChatNotification.active = false;
                    FranChat.SetNotification(MainScr.GetString(franChatNotifString), GameData.current.MomoEvent[10]);
                }
                else
                {
                    FranChat.Disable();
                }
            }

            // Marks that this step accepted the use input, so the item code below runs only on
            // that step.
            bool inputDone = false;

            if (!climbing)
            {
                if (Controller.isButtonPressed(Controller.Keys.UseItem))
                {
                    // 10-tick buffer. Unlike melee, the press is queued even during a cutscene or
                    // LockedPosition.
                    inputQueue[1] = inputQueueDuration[1];
                }
                if (Controller.isButtonPressed(Controller.Keys.UseItem) || inputQueue[1] > 0)
                {
                    if (canAct && !ActionLock())
                    {
                        inputQueue[1] = 0; //Cancel the rest

                        selectedActive = GameData.inventory.GetSelectedActiveSlot();

                        inputDone = true;
                    }
                }
                if (selectedActive != -1 && canAct && inputDone)
                {
                    Item item = GameData.inventory.GetActiveEquip(selectedActive);

                    // A usable item with a count above zero, outside silence, is used. Otherwise
                    // the failure sound plays and the selection is dropped.
                    if (item != null && item.CanUse && item.Count > 0 && !HasStatusEffect(StatusEffectType.SILENCE))
                    {
                        if (axisDirection.x > 0)
                        {
                            intendedFacingDirection.x = 1;
                        }
                        else if (axisDirection.x < 0)
                        {
                            intendedFacingDirection.x = -1;
                        }
                        anim.SetBool("Crouch", false);
                        facingDirection.x = intendedFacingDirection.x;

                        // Items flagged PlayCastAnimOnUse play a cast, halving speed in the air or
                        // stopping on the ground, and lock actions for 22 ticks without calling
                        // TriggerSpellUse here. Other items are used on the spot.
                        if (item.itemDef.HasFlag(ItemFlag.PlayCastAnimOnUse))
                        {
                            preSpellFXinstance = (GameObject)Instantiate(preSpellFXprefab);
                            preSpellFXinstance.transform.position = transform.position;

                            anim.SetBool("QuickSpell", true);
                            if (!charactercontroller.isGrounded)
                            {
                                fallTime = 0;
                                ReduceVelocities(2);
                                anim.Play("PlayerAirSpell", -1, 0f);
                            }
                            else
                            {
                                ClearVelocities();
                                anim.Play("PlayerQuickSpell", -1, 0f);
                            }
                            SetAttacking(false, 0);
                            canAct = false;
                            canActTimer = 22;
                            SetWeapon(1);
                        }
                        else
                        {
                            if (!charactercontroller.isGrounded)
                            {
                                fallTime = 0;
                                ReduceVelocities(2);
                            }
                            else
                            {
                                ClearVelocities();
                            }
                            TriggerSpellUse();
                        }

                        // Using an item ends the melee chain.
                        ResetCombo();

                    }
                    else
                    {
                        MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[9], AudioHandler.AudioType.SFX);
                        selectedActive = -1;
                    }

                    inputDone = false;
                }
            }

            // Climbing with no ladder left drops the player off the ladder with vertical speed
            // reset.
            if (climbing && climbingInstance == null)
            {
                SetClimbing(false);
                dismountDelay = 0;
                resetGravity = true;
                charactercontroller.Move(Vector3.zero);
            }
            else if (climbing && climbingInstance != null)
            {
                // On a ladder, the animator is held out of ground, crouch and fall states and
                // fallTime stays zero, so climbing down never ends in a hard landing.
                anim.SetBool("Grounded", false);
                anim.SetBool("Crouch", false);
                anim.SetBool("Falling", false);
                Grounded = false;
                fallTime = 0;


                // The ladder sets the position directly, so velocity is kept at zero.
                moveDirection.x = 0;
                moveDirection.y = 0;
                if (dismountDelay > 0)
                {
                    dismountDelay = Mathf.MoveTowards(dismountDelay, 0, DeltaTimeGetter.dT * 60);
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderLeaveR") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderLeaveL"))
                    {
                        // The leave clip finishing (normalized time past 1) ends the delay early.
                        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
                        {
                            dismountDelay = 0;
                        }
                    }
                    // When it finishes, the player is placed on the ladder top at their own depth,
                    // released, and nudged up by the controller's skin width. They then jump if
                    // jump was pressed, or go to idle from the leave clip.
                    if (dismountDelay <= 0 || Controller.isButtonPressed(Controller.Keys.Jump))
                    {
                        Vector3 ladderPos = climbingInstance.top.transform.position;
                        ladderPos.z = transform.position.z;

                        if (lightController)
                        {
                            lightController.LerpIntoPosition(ladderPos, dismountDelayTop);
                        }

                        transform.position = ladderPos;

                        SetClimbing(false);
                        ResetCombo();
                        charactercontroller.Move(new Vector3(0, charactercontroller.skinWidth, 0));

                        if (Controller.isButtonPressed(Controller.Keys.Jump))
                        {
                            jumpHoldTimer = 0;
                            jumpTimer = 15;
                            jumping = true;
                            MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[10], AudioHandler.AudioType.SFX);
                            DustFXSmall.Play();
                            anim.Play("Jumping", -1, 0f);
                            moveDirection.y = jumpForce;
                        }
                        else
                        {
                            if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderLeaveR") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderLeaveL"))
                            {
                                anim.Play("PlayerIdle", -1, 0f);
                            }
                        }
                        dismountDelay = 0;
                    }
                }
                else if (!ActionLock())
                {
                    // The stick counts only when its squared y exceeds 0.5, that is |y| above
                    // about 0.71; 0.6 squared is 0.36 and does not climb. The Up and Down keys act
                    // as full input.
                    Vector2 axisMove = new Vector2(Controller.ThumbStickL.x, Controller.ThumbStickL.y);
                    Vector2 axisDistance2 = new Vector2(Controller.ThumbStickL.x * Controller.ThumbStickL.x, Controller.ThumbStickL.y * Controller.ThumbStickL.y);

                    float axisDirDeadzone = 0.5f;
                    float keyAxisMove = 0;

                    keyAxisMove +=
                        (Controller.isButtonDown(Controller.Keys.Up) ? 1 : 0)
                        ;

                    keyAxisMove -=
                        (Controller.isButtonDown(Controller.Keys.Down) ? 1 : 0)
                        ;

                    if (keyAxisMove != 0f)
                    {
                        axisDistance2.y = 1f;
                        axisMove.y = keyAxisMove;
                    }

                    if (mountDelay == 0)
                    {
                        if (axisDistance2.y > axisDirDeadzone && axisMove.y != 0)
                        {
                            if (axisMove.y > 0)
                            {
                                climbingPosition += axisMove.y * DeltaTimeGetter.dT * climb_speed_up;
                                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderUp"))
                                {
                                    anim.Play("PlayerLadderUp", -1, 0f);
                                }
                                // Animation speed follows the climb rate; descending at 8 plays
                                // the clip at 2.
                                anim.speed = climb_speed_up;
                            }
                            else if (axisMove.y < 0)
                            {
                                climbingPosition += axisMove.y * DeltaTimeGetter.dT * climb_speed_down;
                                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderDown"))
                                {
                                    anim.Play("PlayerLadderDown", -1, 0f);
                                }
                                anim.speed = climb_speed_down * 0.25f;
                            }
                        }
                        else
                        {
                            // No input freezes the climb clip at speed 0, so the pose holds.
                            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderUp"))
                            {
                                anim.Play("PlayerLadderUp", -1, 0f);
                            }
                            anim.speed = 0;
                        }
                    }
                    else
                    {
                        // While mountDelay runs, only a jump leaves the ladder.
                        if (Controller.isButtonPressed(Controller.Keys.Jump))
                        {
                            SetClimbing(false);
                            ResetCombo();
                            charactercontroller.Move(new Vector3(0, charactercontroller.skinWidth, 0));

                            jumpHoldTimer = 0f;
                            jumpTimer = 15;
                            jumping = true;
                            MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[10], AudioHandler.AudioType.SFX);
                            DustFXSmall.Play();
                            anim.Play("Jumping", -1, 0f);
                            moveDirection.y = jumpForce;
                            dismountDelay = 0;
                        }
                    }


                    Vector3 ladderTopPos = climbingInstance.top.transform.position;
                    Vector3 ladderBottomPos = climbingInstance.bottom.transform.position;

                    ladderTopPos.z = transform.position.z;
                    ladderBottomPos.z = transform.position.z;

                    // Both ends are taken at the player's depth, so the ladder's z does not change
                    // its length.
                    float ladderHeight = Vector3.Distance(ladderTopPos, ladderBottomPos);

                    climbingPosition = Mathf.Clamp(climbingPosition, 0, ladderHeight);

                    transform.position = Vector3.Lerp(ladderBottomPos, ladderTopPos, climbingPosition / ladderHeight);

                    bool getTopInput = false;

                    bool getBottomInput = false;

                    if (Controller.ThumbStickL.y >= axisDirDeadzone)
                    {
                        getTopInput = true;
                    }
                    else if (Controller.ThumbStickL.y <= -axisDirDeadzone)
                    {
                        getBottomInput = true;
                    }
                    /*AUTOMATICALLY HANDLE EXITING LADDER TO TOP OR BOTTOM */
                    bool sceneExiting = false;
                    // While a scene exit is running, the automatic bottom and top exits are
                    // skipped.
                    if (SceneExits.sceneExits != null)
                    {
                        sceneExiting = SceneExits.sceneExits.IsExiting();
                    }

                    // Jumping off needs mountDelay to be over, so a jump press that lands on the
                    // mount step does not release at once.
                    if (Controller.isButtonPressed(Controller.Keys.Jump) && mountDelay <= 0)
                    {
                        SetClimbing(false);
                        ResetCombo();
                        jumpHoldTimer = 0;
                        jumpTimer = 15;
                        jumping = true;
                        MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[10], AudioHandler.AudioType.SFX);
                        DustFXSmall.Play();
                        anim.Play("Jumping", -1, 0f);
                        moveDirection.y = jumpForce;

                        charactercontroller.Move(Vector3.zero);
                    }
                    else
                    {
                        // Holding down at the very bottom (position 0) lets go of the ladder.
                        if (!sceneExiting && ((Controller.isButtonDown(Controller.Keys.Down) || getBottomInput) && climbingPosition == 0))
                        {
                            SetClimbing(false);
                            ResetCombo();
                            moving = 0;
                            charactercontroller.Move(Vector3.zero);
                        }
                        else if (!sceneExiting && ((Controller.isButtonDown(Controller.Keys.Up) || getTopInput) && climbingPosition >= ladderHeight - ladder_top_distance))
                        {
                            // Holding up within ladder_top_distance of the top starts the 50-tick
                            // top dismount. The player is placed that far below the top while the
                            // leave clip plays.
                            SetClimbing(false, dismountDelayTop);
                            moving = 0;
                            transform.position = ladderTopPos + new Vector3(0, -ladder_top_distance, 0);
                            if (facingDirection.x == 1)
                            {
                                anim.Play("PlayerLadderLeaveR", -1, 0f);
                            }
                            else
                            {
                                anim.Play("PlayerLadderLeaveR", -1, 0f);
                            }
                        }
                    }
                }
            }
            else
            {
                // Ground branch: reads input, handles ladder grabs, crouch, jumps, dodges and run
                // animations, then moves.
                if (charactercontroller.isGrounded)
                {
                    Vector3 flatMove = Vector3.zero;

                    anim.SetBool("Falling", false);

                    // The animator's Grounded flag is still false on the landing step, so this
                    // block runs once per landing.
                    if (anim.GetBool("Grounded") == false)
                    {
                        ResetCombo();
                        if (attacking)
                        {
                            SetAttacking(false, 0);
                        }

                        // Landing from an air parry frees the player immediately.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("ParryAir"))
                        {
                            canActTimer = 0;
                            canAct = true;
                        }

                        // Falls longer than 60 ticks end in a hard landing, which blocks actions
                        // until a dodge or the idle state clears it.
                        if (fallTime > 60)
                        {
                            LandingDustFX.Play();
                            if (MainScr.sys_cutscene == 0)
                            {
                                MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[8], AudioHandler.AudioType.SFX);
                            }
                            SetWeapon(-1);
                            anim.SetBool("HardLanding", true);
                        }
                        else
                        {
                            DustFXSmall.Play();

                            if (MainScr.sys_cutscene == 0 && !LockedPosition)
                            {
                                MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[7], AudioHandler.AudioType.SFX);
                            }

                        }

                        // Landing without input stops the run speed, so the player does not slide.
                        if (axisDirection.x == 0)
                        {
                            forwardSpeedPower = 0;
                            forwardSpeed = forwardSpeedPower;
                        }

                        ResetJumpCheck();
                        SetWeapon(-1);

                        // A jump buffered in the air is discarded on landing, so it is not
                        // replayed as a ground jump.
                        inputQueue[3] = 0; //Cancel jump buffer

                        anim.SetBool("Grounded", true);
                    }


                    // Falls longer than 240 ticks kill on landing.
                    if (fallTime > 240)
                    {
                        player_hp = 0;
                    }

                    fallTime = 0;

                    gravity = playerAirGravity;

                    //annimaation settings.

                    axisDistance = 0f;
                    axisDirection = Vector3.zero;

                    float keyAxisVert = 0;
                    if (MainScr.sys_cutscene == 0)
                    {
                        // Stick vertical feeds crouch and the drop-through check; horizontal
                        // distance is squared like elsewhere.
                        keyAxisVert = Controller.ThumbStickL.y;
                        axisDirection = new Vector3(Controller.ThumbStickL.x, 0.0f, 0f);
                        axisDistance = Controller.ThumbStickL.x * Controller.ThumbStickL.x;

                        float axisV_KeyboardTemp = 0;
                        float axisH_KeyboardTemp = 0;
                        axisV_KeyboardTemp +=
                            (Controller.isButtonDown(Controller.Keys.Up) ? 1 : 0)
                            ;

                        axisV_KeyboardTemp -=
                            (Controller.isButtonDown(Controller.Keys.Down) ? 1 : 0)
                            ;

                        axisH_KeyboardTemp +=
                            (Controller.isButtonDown(Controller.Keys.Right) ? 1 : 0)
                            ;

                        axisH_KeyboardTemp -=
                            (Controller.isButtonDown(Controller.Keys.Left) ? 1 : 0)
                            ;

                        // Down comes from the Controller key, the raw DownArrow key or the stick
                        // below -0.5.
                        jumpDownCheck =
                            (Controller.isButtonDown(Controller.Keys.Down) || Input.GetKey(KeyCode.DownArrow) || keyAxisVert < -0.5f) ?
                            1 : 0;

                        if (axisH_KeyboardTemp != 0f)
                        {
                            axisDistance = 1f;
                            axisDirection.x = axisH_KeyboardTemp;
                        }

                        if (axisV_KeyboardTemp != 0f)
                        {
                            keyAxisVert = axisV_KeyboardTemp;
                        }
                    }

                    bool startedClimbing = false;

                    // Facing follows input only while free to act.
                    if (canAct)
                    {
                        if (axisDirection.x > 0f)
                        {
                            intendedFacingDirection.x = 1f;
                        }
                        else if (axisDirection.x < 0f)
                        {
                            intendedFacingDirection.x = -1f;
                        }

                        bool getInputTop = false;
                        bool getInputBottom = false;

                        // Edge detection: up counts only when the stick crosses 0.5 on this step,
                        // using the previous step's value.
                        if (climbingAxisInput.y < 0.5f && Controller.ThumbStickL.y >= 0.5f)
                        {
                            getInputTop = true;
                        }
                        else if (climbingAxisInput.y > -0.5f && Controller.ThumbStickL.y <= -0.5f)
                        {
                            getInputBottom = true;
                        }

                        float climbCheck = 0f;

                        climbCheck +=
                            (Controller.isButtonPressed(Controller.Keys.Up) || getInputTop) ?
                            1 : 0
                            ;

                        climbCheck -=
                            (Controller.isButtonPressed(Controller.Keys.Down) || getInputBottom) ?
                            1 : 0
                            ;

                        //LADDER ATTACHMENT
                        if (!ActionLock())
                        {
                            // Up grabs a ladder anywhere along it. Down only grabs when the player
                            // is more than 1 unit above the ladder bottom, so down near the bottom
                            // crouches instead; GetStartClimbPosition returns -1 without a ladder.
                            if ((climbCheck > 0f || (climbCheck < 0f && GetStartClimbPosition() > 1f)) && climbingInstance != null)
                            {
                                Collider charCol = charactercontroller.GetComponent<Collider>();
                                Collider ladderCol = climbingInstance.GetComponent<Collider>();
                                if (charCol.bounds.Intersects(ladderCol.bounds))
                                {
                                    SetClimbing(true, 30, climbCheck);
                                    ResetJumpCheck();
                                    startedClimbing = true;
                                }
                            }
                            else if (!ActionLock() && !attacking && keyAxisVert < -0.5f)
                            {
                                // Crouching zeroes horizontal input, so CalculateForwardSpeed then
                                // slows the player to a stop.
                                crouching = true;
                                axisDirection.x = 0f;
                                axisDistance = 0f;
                            }
                        }
                    }

                    CalculateForwardSpeed();

                    // The camera is briefly flattened to its yaw so TransformDirection returns a
                    // horizontal vector, then its rotation is put back.
                    Transform camTransform = MainScr.MainCameraObj.transform;

                    var cameraEuler = camTransform.eulerAngles;
                    camTransform.eulerAngles = new Vector3(0, camTransform.eulerAngles.y, 0);
                    Vector3 _playerDir = camTransform.TransformDirection(axisDirection);
                    camTransform.eulerAngles = cameraEuler;

                    playerDirection = _playerDir.normalized;

                    intendedDirection = playerDirection.normalized;

                    // Rebuilt from speed and facing on each ground step, so vertical speed
                    // restarts at zero before gravity. A speed_multiplier of 1.2 gives 6 from a
                    // run speed of 5.
                    moveDirection = forwardSpeed * intendedFacingDirection * speed_multiplier;
                    
                    resetGravity = false;

                    jumping = false;
                    float currJumpForce = jumpForce;
                    // A jelly pad launches with bounceForce on this step, keeping the uppercut and
                    // air attack 2 clips if either is playing.
                    if (bouncing)
                    {
                        currJumpForce = bounceForce;

                        anim.SetBool("Falling", false);
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttackUppercut") && !anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirAttack2"))
                        {
                            anim.Play("Jumping", -1, 0f);
                        }

                        ResetCombo();
                        jumpTimer = 0;
                        jumping = true;
                    }
                    if (!startedClimbing) //LADDER WORKS DIFFERENTLY!
                    {
                        // 8-tick jump buffer, queued only while no roll invulnerability is
                        // running.
                        if (Controller.isButtonPressed(Controller.Keys.Jump) && !climbing && !SoftActionLock() && dodge == 0)
                        {
                            inputQueue[3] = inputQueueDuration[3];
                            inputQueueDirection[3] = rawAxisDirection.x;
                        }

                        if (Controller.isButtonPressed(Controller.Keys.Jump) || inputQueue[3] > 0)
                        {
                            if (canAct && !ActionLock())
                            {
                                // If jump is still held, the release cut works as usual. A jump
                                // from the buffer with the button already up gets 10 ticks before
                                // the cut can apply.
                                if (Controller.isButtonDown(Controller.Keys.Jump))
                                {
                                    jumpHoldTimer = 0;
                                }
                                else if (inputQueue[3] > 0)
                                {
                                    jumpHoldTimer = 10;
                                }

                                inputQueue[3] = 0; //Cancel jump buffer

                                // A box the size of the controller is cast 0.5 down. ignoreBelow
                                // stays true only on a ghost platform with nothing solid below it
                                // except ghost platforms, ladders, ladder triggers, scene
                                // properties or triggers, so dropping cannot pass through real
                                // floor.
                                float ignoreBelowCheckDepth = 0.5f;
                                int layerMask = ~(1 << 2 | 1 << 10 | 1 << 14 | 1 << 17); // hits anything except layers 2, 10, 14 and 17
                                RaycastHit[] checkBelowGround = Physics.BoxCastAll(transform.position + charactercontroller.center, new Vector3(charactercontroller.radius, charactercontroller.height / 2, charactercontroller.radius), Vector3.down, Quaternion.identity, ignoreBelowCheckDepth, layerMask);

                                bool ignoreBelow = false;

                                if (currentPlatform != null)
                                {
                                    ignoreBelow = true;
                                    foreach (RaycastHit hit in checkBelowGround)
                                    {
                                        if (hit.collider.gameObject != this.gameObject && hit.collider.GetComponent<GhostPlatform>() == null && hit.collider.GetComponent<Ladder>() == null && hit.collider.GetComponent<LadderTrigger>() == null && hit.collider.GetComponent<SceneProperties>() == null && !hit.collider.isTrigger)
                                        {
                                            ignoreBelow = false;
                                            break;
                                        }
                                    }
                                }


                                // Down with jump on such a platform becomes a drop-through instead
                                // of a jump.
                                if (jumpDownCheck == 1 && currentPlatform != null && ignoreBelow)
                                {
                                    jumpDownCheck = 2;
                                }
                                else
                                {
                                    // Jumping out of a roll cancels it and carries its horizontal
                                    // speed, clamped to ±MaxForwardSpeedPower.
                                    if (anim.GetBool("Rolling"))
                                    {
                                        anim.SetBool("Rolling", false);
                                        dodgeVelocityTimer = 0;
                                        dodge = 0;
                                        moveDirection.x = Mathf.Clamp(extraVelocity.x, -MaxForwardSpeedPower, MaxForwardSpeedPower);
                                    }
                                    jumpTimer = 15;
                                    jumping = true;
                                    MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[10], AudioHandler.AudioType.SFX);
                                    DustFXSmall.Play();
                                    anim.Play("Jumping", -1, 0f);
                                    ResetCombo();
                                }
                            }
                        }

                        // Gravity is skipped while LockedPosition is set.
                        if (!LockedPosition) //apply gravity
                        {
                            moveDirection.y -= gravity * DeltaTimeGetter.dT;
                        }

                        if (resetGravity)
                        {
                            moveDirection.y = 0;
                        }

                        // Attacks, rolls, spells, roll invulnerability and locks keep horizontal
                        // movement off, while vertical speed stays.
                        if (attacking || anim.GetBool("Rolling") || anim.GetBool("QuickSpell") || dodge > 0 || ActionLock())
                        {
                            moveDirection = new Vector3(0, moveDirection.y, 0);
                        }

                        if (jumping)
                        {
                            moveDirection.y = currJumpForce;
                            if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerShoot"))
                            {
                                SetWeapon(-1);
                                SetAttacking(false, 0);
                            }
                        }

                        // The downward clamp applies whenever the controller was grounded,
                        // including the step a jump starts.
                        clampVelocity = Vector3.zero;

                        if (charactercontroller.isGrounded) {
                            clampVelocity = new Vector3(0, -clampForce, 0);
                        }

                        finalVelocity = (moveDirection + extraVelocity + forwardExtraVelocity + clampVelocity) * DeltaTimeGetter.dT;

                        if (!MainScr.isGlobalPaused())
                        {
                            charactercontroller.Move(finalVelocity);

                            // After an airborne Move that was not a jump or knockback, ground
                            // within groundMaxDistance below is snapped onto.
                            if(!charactercontroller.isGrounded && !jumping && !hurt)
                            {
                                //EXTRA DOWN PHYSICS!
                                Ray ray = new Ray(transform.position, -transform.up);
                                RaycastHit hit;
                                if (Physics.Raycast(ray, out hit, groundMaxDistance))
                                {
                                    charactercontroller.Move(new Vector3(0, -hit.distance, 0));
                                }
                            }
                        }



                        // A grounded player who is not jumping but still shows the Jumping clip
                        // returns to idle.
                        if (!jumping && charactercontroller.isGrounded)
                        {
                            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                            {
                                anim.Play("PlayerIdle", -1, 0f);
                            }
                        }

                        // Entering crouch stops the run speed and hides the weapon; leaving plays
                        // the stand-up clip.
                        if (crouching)
                        {
                            if (!anim.GetBool("Crouch"))
                            {
                                forwardSpeedPower = 0;
                                forwardSpeed = forwardSpeedPower;
                                SetWeapon(-1);
                                anim.Play("PlayerCrouch", -1, 0f);
                                anim.SetBool("Crouch", true);
                            }

                            facingDirection.x = intendedFacingDirection.x;
                        }
                        else
                        {
                            if (anim.GetBool("Crouch"))
                            {
                                anim.Play("PlayerFromCrouch", -1, 0f);
                                anim.SetBool("Crouch", false);
                            }
                        }

                        // Run handling while moving with input: a hurt pose is broken out of,
                        // facing updates unless rolling or attacking, and the run clip starts from
                        // the right state.
                        if (moveDirection.x != 0 && axisDistance > 0)
                        {
                            if (anim.GetBool("Hurt"))
                            {
                                anim.Play("PlayerIdle", -1, 0f);
                                anim.SetBool("Hurt", false);
                            }

                            if (dodgeVelocityTimer <= 0 && !attacking)
                            {
                                facingDirection.x = intendedFacingDirection.x;
                            }

                            if (walking)
                            {
                                moving = 1;
                            }
                            else
                            {
                                bool isIgnoredAnim = false;

                                // Landing and roll clips flow straight into the run clip; coming
                                // out of a roll, the run resumes at full speed.
                                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Landing") && !jumping)
                                {
                                    SetStandardFace2();
                                    SetWeapon(-1);
                                    
                                    if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                    {
                                        anim.Play("PlayerRun", -1, 0f);
                                    }
                                    else
                                    {
                                        anim.Play("AlmuRun", -1, 0f);
                                    }
                                    
                                    isIgnoredAnim = true;
                                }

                                if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerRoll") && !jumping)
                                {
                                    SetStandardFace2();
                                    SetWeapon(-1);
                                    
                                    if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                    {
                                        anim.PlayInFixedTime("PlayerRun", -1, 0f);
                                    }
                                    else
                                    {
                                        anim.PlayInFixedTime("AlmuRun", -1, 0f);
                                    }
                                    
                                    forwardSpeedPower = MaxForwardSpeedPower;
                                    forwardSpeed = forwardSpeedPower;
                                    isIgnoredAnim = true;
                                }

                                if (!jumping)
                                {
                                    // From any of these states a run restarts with the start-run
                                    // clip.
                                    if (!isIgnoredAnim && (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttackThrust") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerQuickSpell") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerShoot") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerHurt") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerHurtAlt") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderLeaveL") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderLeaveR") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerLadderUp") || anim.GetCurrentAnimatorStateInfo(0).IsName("LandingHard") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerFromCrouch") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttack1") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttack2") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttack1B") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttack2B") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttack3") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttack4") || anim.GetCurrentAnimatorStateInfo(0).IsName("AlmuAttack1") || anim.GetCurrentAnimatorStateInfo(0).IsName("AlmuAttack2") || anim.GetCurrentAnimatorStateInfo(0).IsName("AlmuAttack4") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle") || anim.GetCurrentAnimatorStateInfo(0).IsName("Parry") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerRoll")))
                                    {
                                        moving = 0;
                                        SetStandardFace2();
                                        SetWeapon(-1);
                                        anim.Play("PlayerStartRun", -1, 0f);
                                    }

                                    //Downward slash has more acceleration when landing

                                    if (!isIgnoredAnim && (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirAttack1") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirAttack2")))
                                    {
                                        // Landing from an air attack goes straight into a
                                        // full-speed run.
                                        moving = 0;
                                        SetStandardFace2();
                                        SetWeapon(-1);
                                        if (PlayerChar == PlayerCharacter.Semilla)
                                        {
                                            anim.Play("PlayerRun", -1, 0f);
                                        }
                                        else
                                        {
                                            anim.Play("AlmuRun", -1, 0f);
                                        }
                                        forwardSpeedPower = MaxForwardSpeedPower;
                                        forwardSpeed = forwardSpeedPower;
                                    }

                                    // moving is set to 2 once per run; the start-run clip is
                                    // skipped while turning or jumping.
                                    if (moving != 2)
                                    {
                                        moving = 2;
                                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerTurn"))
                                        {
                                            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Jumping") && !jumping)
                                            {
                                                anim.Play("PlayerStartRun", -1, 0f);
                                            }
                                        }
                                    }
                                }

                                // One dust puff per run start.
                                if (!RunDust)
                                {
                                    LandingDustFX.Play();
                                    RunDust = true;
                                }
                            }

                            ResetCombatIdle();
                        }


                        // 15-tick dodge buffer, with the stick direction stored.
                        if (Controller.isButtonPressed(Controller.Keys.Dodge) && !SoftActionLock())
                        {
                            inputQueue[2] = inputQueueDuration[2];
                            inputQueueDirection[2] = rawAxisDirection.x;
                        }

                        // This first pass clears a hard landing whenever a dodge is possible.
                        // ActionLock counts HardLanding, so without it the dodge check below would
                        // be blocked.
                        if (Controller.isButtonPressed(Controller.Keys.Dodge) || inputQueue[2] > 0)
                        {
                            if (dodge <= 0 && canAct)
                            {
                                facingDirection.x = intendedFacingDirection.x;

                                if (anim.GetBool("HardLanding"))
                                {
                                    anim.SetBool("HardLanding", false);
                                }
                            }
                        }

                        // A hard landing also ends once the idle state is reached.
                        if (anim.GetBool("HardLanding"))
                        {
                            if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle"))
                            {
                                anim.SetBool("HardLanding", false);
                            }
                        }

                        // A dodge needs no roll invulnerability left, freedom to act, no lock and
                        // no jump on this step.
                        if (Controller.isButtonPressed(Controller.Keys.Dodge) || inputQueue[2] > 0)
                        {
                            if (dodge <= 0 && canAct && !ActionLock() && !jumping)
                            {
                            // A buffered dodge turns the player to the sign of the stored
                            // direction, ignoring its size.
                            if (inputQueue[2] > 0 && inputQueueDirection[2] != 0) //I turned off 360 degree dodging since having diagonals mess up animation is annoying
                            {
                                float newDir = 0;
                                if (inputQueueDirection[2] < 0)
                                    newDir = -1;
                                else
                                    newDir = 1;

                                intendedFacingDirection.x = newDir;
                                intendedDirection.x = newDir;
                            }

                            inputQueue[2] = 0; //Cancel the rest

                                anim.SetBool("Crouch", false);

                                facingDirection.x = intendedFacingDirection.x;

                                SetWeapon(-1);

                                FaceAnimation faceA;
                                int faceInd;

                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    faceA = FaceInstance.GetComponent<FaceAnimation>();
                                }
                                else
                                {
                                    faceA = FaceInstance2.GetComponent<FaceAnimation>();
                                }

                                faceInd = faceA.StandardFace;
                                faceA.SetFace(faceInd);

                                dashDirection = facingDirection;

                                bool actionMode = false;

                                // With no horizontal input the dodge becomes a parry (actionMode).
                                // While crouching, any Left or Right key or a stick past 0.25
                                // turns it back into a forward roll.
                                if (intendedDirection.x == 0f && intendedDirection.z == 0f)
                                {
                                    dashDirection = -facingDirection;
                                    actionMode = true;
                                }

                                dashDirection.y = 0;
                                dashDirection.Normalize();

                                if (crouching)
                                {
                                    if (
                                        Controller.isButtonDown(Controller.Keys.Left) ||
                                        Controller.isButtonDown(Controller.Keys.Right) ||
                                        Mathf.Abs(Controller.ThumbStickL.x) > 0.25f)
                                    {
                                        actionMode = false;
                                        dashDirection = facingDirection;
                                    }
                                }

                                // Parry: screen shake, a sound, a 25-tick action lock and a
                                // 30-tick attack with the weapon out. Prefab 20 spawns one unit
                                // ahead at a height of 1.55, and knockback or roll speed is
                                // stopped.
                                if (actionMode)
                                {
                                    CameraScript.shakeScreen(5, 30, 0, 30);

                                    animMovement.StopAnimation();

                                    PlaySFX(18);
                                    anim.Play("Parry", -1, 0f);
                                    anim.SetInteger("Attack", 4);
                                    SetAttacking(true, 30);
                                    canAct = false;
                                    canActTimer = 25;
                                    if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                    {
                                        SetWeapon(0);
                                    }
                                    else
                                    {
                                        SetWeapon(1);
                                    }
                                    ResetCombo();

                                    Vector3 instpos = transform.position + new Vector3(facingDirection.x, 1.55f);

                                    GameObject slashInst = (GameObject)Instantiate(attack_prefab[20]);
                                    slashInst.transform.position = instpos;

                                    extraVelocity = Vector3.zero;
                                }
                                else if (jumpDownCheck != 2)
                                {
                                    // Rolls unless this press is a drop-through: sound, dust, the
                                    // hitbox removed, layer collision off, then the
                                    // invulnerability, travel and lock timers from the inspector
                                    // values.
                                    jumpDownCheck = 0;
                                    anim.Play("PlayerRoll", -1, 0f);
                                    MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[1], AudioHandler.AudioType.SFX);
                                    LandingDustFX.Play();

                                    if (attack_instance != null)
                                    {
                                        Destroy(attack_instance);
                                    }

                                    Physics.IgnoreLayerCollision(8, 17, true);

                                    anim.SetBool("Rolling", true);
                                    SetAttacking(false, 0);
                                    attacking = false;
                                    canAct = false;
                                    canActTimer = DodgeCancelTimer;
                                    dodge = dodgeIframes;
                                    dodgeVelocityTimer = DodgeDuration;
                                    dashMovement = DodgeVelocity;
                                    extraVelocity = Vector3.zero;
                                }
                            }
                        }

                        // Skipped while attacking or hurt, so the dash does not overwrite
                        // knockback or attacks.
                        if (!attacking && !MainScr.isGlobalPaused() && !hurt)
                        {
                            UpdateDodgeVelocity();
                        }

                        // Drop-through: the platform is told to ignore the player through
                        // TempIgnorePlayer(10), vertical speed resets, and a zero Move refreshes
                        // isGrounded. If the player is now airborne the fall state begins.
                        if (jumpDownCheck == 2)
                        {
                            currentPlatform.TempIgnorePlayer(10);
                            currentPlatform = null;

                            resetGravity = true;
                            charactercontroller.Move((Vector2)Vector2.zero);
                            if (!charactercontroller.isGrounded)
                            {
                                anim.SetBool("Grounded", false);
                                anim.SetBool("HardLanding", false);
                                anim.SetBool("Crouch", false);
                                SetWeapon(-1);
                                anim.Play("Falling", -1, 0f);
                                anim.SetBool("Falling", true);
                                crouching = false;
                            }
                        }

                        // A bounce replays the jump clip after movement.
                        if (jumping && bouncing)
                        {
                            anim.SetBool("Falling", false);
                            anim.Play("Jumping", -1, 0f);
                        }
                    }
                }
                else
                {
                    // Air branch: no hard landing or crouch is kept while airborne.
                    anim.SetBool("HardLanding", false);
                    anim.SetBool("Crouch", false);
                    // The fall clip waits for fallDelay. After an uppercut it jumps into the fall
                    // clip; otherwise it starts once descending while not attacking, casting or
                    // rolling.
                    if (fallStep >= fallDelay)
                    {
                        anim.SetBool("Grounded", false);
                        if (!Dead)
                        {
                            if (!attacking)
                            {
                                if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttackUppercut"))
                                {
                                    if (!anim.GetBool("QuickSpell"))
                                    {
                                        SetWeapon(-1);
                                        anim.Play("Falling", -1, 100f);
                                        anim.SetBool("Falling", true);
                                    }
                                }
                                else
                                {
                                    if (!anim.GetBool("Falling") && moveDirection.y < 0f && !attacking && !anim.GetBool("QuickSpell") && !anim.GetBool("Rolling"))
                                    {
                                        SetWeapon(-1);
                                        anim.Play("Falling", -1, 0f);
                                        anim.SetBool("Falling", true);
                                    }
                                }
                            }
                        }
                    }

                    if (!attacking && !MainScr.isGlobalPaused() && !hurt)
                    {
                        UpdateDodgeVelocity();
                    }

                    // Runs on the step the player leaves the ground, whether by walking off or by
                    // jumping. Downward speed is zeroed so a walk-off starts falling from rest;
                    // after a real jump, jumping stays set and blocks the late jump.
                    if (oldGrounded != Grounded)
                    {
                        //after falling for awhile, players get a jump buffer, which can also abe used for jelly pads too... 
                        jumpBuffer = 10;

                        if (moveDirection.y <= 0)
                        {
                            moveDirection.y = 0;
                        }

                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerStartRun"))
                        {
                            Debug.Log("If you read this, please file a bug report for PlayerStartRun animation in midair!");
                            anim.Play("Jumping", -1, 0f);
                        }
                    }

                    axisDirection = Vector3.zero;
                    if (MainScr.sys_cutscene == 0)
                    {
                        axisDirection = new Vector3(Controller.ThumbStickL.x, 0.0f, 0f);
                        axisDistance = Controller.ThumbStickL.x * Controller.ThumbStickL.x;

                        float axisV_Keyboard = 0;
                        axisV_Keyboard +=
                            (Controller.isButtonDown(Controller.Keys.Up) ? 1 : 0)
                            ;

                        axisV_Keyboard -=
                            (Controller.isButtonDown(Controller.Keys.Down) ? 1 : 0)
                            ;

                        float axisH_Keyboard =
                           (Controller.isButtonDown(Controller.Keys.Right) ? 1 : 0) -
                           (Controller.isButtonDown(Controller.Keys.Left) ? 1 : 0);

                        if (axisH_Keyboard != 0f)
                        {
                            axisDistance = 1f;
                            axisDirection.x = axisH_Keyboard;
                        }

                        if (axisV_Keyboard != 0f)
                        {
                            axisDirection.y = axisV_Keyboard;
                        }

                        // In the air the player turns at once when free and not attacking.
                        if (canAct && !attacking)
                        {
                            if (axisDirection.x > 0f)
                            {
                                intendedFacingDirection.x = 1f;
                                facingDirection.x = 1f;
                            }
                            else if (axisDirection.x < 0f)
                            {
                                intendedFacingDirection.x = -1f;
                                facingDirection.x = -1f;
                            }
                        }

                        // The air thrust ignores horizontal input.
                        if (attacking)
                        {
                            if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirThrust"))
                            {
                                axisDirection.x = 0;
                            }
                        }
                    }

                    // Grabbing a ladder in the air needs up held while descending, and the top of
                    // the controller at or below the ladder's top.
                    if (!ActionLock())
                    { 
                        bool getInputTop = false;

                        if (Controller.ThumbStickL.y >= 0.5f)
                        {
                            getInputTop = true;
                        }


                        float climbCheck = 0f;

                        if (Controller.isButtonDown(Controller.Keys.Up) || getInputTop)
                        {
                            if (moveDirection.y < 0f)
                            {
                                climbCheck +=
                                    (Controller.isButtonDown(Controller.Keys.Up) || getInputTop) ?
                                    1 : 0
                                    ;
                            }
                        }

                        if (climbCheck > 0 && climbingInstance != null && !climbing)
                        {
                            Collider charCol = charactercontroller.GetComponent<Collider>();
                            Collider ladderCol = climbingInstance.GetComponent<Collider>();
                            if (ladderCol != null)
                            {
                                if (charCol.bounds.Intersects(ladderCol.bounds))
                                {
                                    float ladderHMax = ladderCol.bounds.center.y + ladderCol.bounds.extents.y;
                                    float charHeight = charCol.bounds.center.y + charCol.bounds.extents.y;

                                    if (charHeight <= ladderHMax)
                                    {
                                        SetClimbing(true, 0, climbCheck);
                                        ResetJumpCheck();
                                    }
                                }
                            }
                        }
                    }

                    CalculateForwardSpeed();

                    // Air control: the target is moveDirection.x plus input, clamped to
                    // ±forwardSpeed and pulled toward 0 by airFriction; x then moves 0.5 per tick
                    // toward it. At dT = 1/60 with x 3, input 1 and speed 5: target 4, after
                    // friction 3.9, and x becomes 3.5.
                    float forwardSpeed2 = Mathf.Clamp(moveDirection.x + axisDirection.x, -forwardSpeed, forwardSpeed);
                    forwardSpeed2 = Mathf.MoveTowards(forwardSpeed2, 0, DeltaTimeGetter.dT * 60 * airFriction);

                    moveDirection.x = Mathf.MoveTowards(moveDirection.x, forwardSpeed2, DeltaTimeGetter.dT * 60 * 0.5f);

                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirShoot") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirSpell") || anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirThrust"))
                    {
                        // A tenth of the gravity makes these air actions hang.
                        gravity = playerAirGravity / 10; 
                    }
                    else
                    {
                        gravity = playerAirGravity;
                    }

                    if (resetGravity)
                    {
                        moveDirection.y = 0;
                        fallTime = 0;
                    }

                    // LockedPosition stops all movement in the air.
                    if (LockedPosition)
                    {
                        moveDirection = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        // During an air attack, jump and dodge presses are buffered while the
                        // double jump or air dash is still available.
                        if (Controller.isButtonPressed(Controller.Keys.Jump) && attacking && !DoubleJumpCheck && !SoftActionLock())
                        {
                            inputQueue[3] = inputQueueDuration[3];
                            inputQueueDirection[3] = rawAxisDirection.x;
                        }
                        else if (Controller.isButtonPressed(Controller.Keys.Dodge) && attacking && !AirDashCheck && !SoftActionLock())
                        {
                            inputQueue[2] = inputQueueDuration[2];
                            inputQueueDirection[2] = rawAxisDirection.x;
                        }

                        // Holding jump cancels the buffered jump's hold timer, so a later release
                        // cuts normally.
                        if (Controller.isButtonDown(Controller.Keys.Jump) && jumpHoldTimer > 0)
                        {
                            jumpHoldTimer = 0;
                        }

                        // fallTime does not count during loading screens.
                        if (!MainScr.isGlobalPaused() && !MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading && !DebugMapSelector.loading)
                        {
                            if (!attacking && moveDirection.y < 0)
                            {
                                fallTime += 60 * DeltaTimeGetter.dT;
                            }
                        }

                        //double jump for jelly pads that we will also keep for the self-sustained gameplay.

                        if (bouncing)
                        {
                            // A bounce never slows a rise that is already faster.
                            if (bounceForce > moveDirection.y)
                            {
                                moveDirection.y = bounceForce;
                            }

                            anim.SetBool("Falling", false);
                            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAttackUppercut") && !anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerAirAttack2"))
                            {
                                anim.Play("Jumping", -1, 0f);
                            }
                            ResetCombo();
                            jumpTimer = 0;
                            jumping = true;
                            fallTime = 0;
                        }
                        else if (Controller.isButtonPressed(Controller.Keys.Jump) && canAct && !jumping && jumpBuffer > 0 && !ActionLock())
                        {
                            // Late jump after walking off a ledge; jumping being false rules out a
                            // second jump after a real jump.
                            moveDirection.y = jumpForce;
                            anim.SetBool("Falling", false);
                            anim.Play("Jumping", -1, 0f);
                            MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[10], AudioHandler.AudioType.SFX);
                            DustFXSmall.Play();
                            ResetCombo();
                            jumpHoldTimer = 0;
                            jumpTimer = 15;
                            jumping = true;
                            fallTime = 0;
                        }
                        else 
                        {
                            bool airActionDone = false;

                            // Double jump: needs MomoEvent[242] = 1 and the double jump unused.
                            // The buffered direction is applied first, then any current stick past
                            // ±0.5 overrides it.
                            if (Controller.isButtonPressed(Controller.Keys.Jump) || inputQueue[3] > 0)
                            {
                                if (GameData.current.MomoEvent[242] == 1 && !ActionLock())
                                {
                                    if (!DoubleJumpCheck)
                                    {
                                        if (inputQueue[3] > 0)
                                        {
                                            inputQueue[3] = 0;
                                            if (inputQueueDirection[3] >= 0.5f) {
                                                intendedFacingDirection.x = 1f;
                                                facingDirection.x = intendedFacingDirection.x;
                                            }
                                            else if (inputQueueDirection[3] <= -0.5f) {
                                                intendedFacingDirection.x = -1f;
                                                facingDirection.x = intendedFacingDirection.x;
                                            }
                                        }

                                        if (rawAxisDirection.x >= 0.5f)
                                        {
                                            intendedFacingDirection.x = 1f;
                                            facingDirection.x = intendedFacingDirection.x;
                                        }
                                        else if (rawAxisDirection.x <= -0.5f)
                                        {
                                            intendedFacingDirection.x = -1f;
                                            facingDirection.x = intendedFacingDirection.x;
                                        }



                                        // First character: an uppercut with hitbox 26 and the
                                        // weapon out, and no jump-cut window. ReduceVelocities
                                        // halves horizontal speed and zeroes vertical speed.
                                        if ((int)PlayerChar == 0)
                                        {
                                            DJFX.Play();
                                            DJFX2.Play();
                                            gc.active = true;
                                            gc.resetTimer = 20;

                                            MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[10], AudioHandler.AudioType.SFX);
                                            DustFXSmall.Play();
                                            ResetCombo();
                                            jumpHoldTimer = 0;
                                            jumpTimer = 0;
                                            jumping = true;
                                            fallTime = 0;
                                            SetWeapon(0);
                                            ReduceVelocities(2);
                                            anim.SetBool("Falling", false);
                                            SetAttacking(true, 35);
                                            anim.Play("PlayerAttackUppercut", -1, 0f);
                                            SpawnAttack(26);
                                            anim.SetInteger("Attack", 1);
                                            AttackMove(axisDistance, playerDirection, 60);
                                            canAct = false;
                                            canActTimer = 20 * act_attack_multiplier;
                                        }
                                        else
                                        {
                                            // Second character: vertical speed 15 ×
                                            // doubleJumpAdjustment (18 with the second debug
                                            // preset) and a 15-tick cut window, then a zero Move
                                            // and a boundary clamp.
                                            AlmuDJFX.Play();
                                            gc3.active = true;
                                            gc3.resetTimer = 20;

                                            MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[10], AudioHandler.AudioType.SFX);
                                            ResetCombo();
                                            jumpHoldTimer = 0;
                                            jumpTimer = 15;
                                            jumping = true;
                                            fallTime = 0;
                                            SetWeapon(-1);
                                            ReduceVelocities(2);
                                            anim.SetBool("Falling", false);
                                            SetAttacking(true, dismountDelayTop);
                                            anim.Play("AlmuDJ", -1, 0f);
                                            moveDirection.y = 15 * doubleJumpAdjustment;
                                            charactercontroller.Move(Vector3.zero);
                                            DoClamp();
                                        }
                                        DoubleJumpCheck = true;
                                    }

                                    // Set whenever the double jump is unlocked and not locked,
                                    // even if already used. Such a press therefore skips both
                                    // dodge branches and this step's gravity.
                                    airActionDone = true;
                                }
                            }

                            if (!airActionDone && (Controller.isButtonPressed(Controller.Keys.Dodge) || inputQueue[2] > 0))
                            {
                                // Air dash: needs MomoEvent[234] = 1, the dash unused and the
                                // window opened by an air parry. It hides the model for 7 ticks
                                // and spawns hitbox 31.
                                if (GameData.current.MomoEvent[234] == 1 && !AirDashCheck && doubleTapTimer > 0 && !SoftActionLock())
                                {
                                    if (inputQueue[2] > 0)
                                    {
                                        inputQueue[2] = 0;
                                    }

                                    if (axisDirection.x >= 0.5f)
                                    {
                                        intendedFacingDirection.x = 1f;
                                        facingDirection.x = intendedFacingDirection.x;
                                    }
                                    else if (axisDirection.x <= -0.5f)
                                    {
                                        intendedFacingDirection.x = -1f;
                                        facingDirection.x = intendedFacingDirection.x;
                                    }

                                    model.transform.gameObject.SetActive(false);
                                    WarpSlashTimerCheck = false;
                                    WarpSlashTimer = 7;
                                    WSFX.Play();
                                    WSFX2.Play();
                                    WSFX3.Play();
                                    WSFX4.Play();
                                    gc2.active = true;
                                    gc2.resetTimer = 20;
                                    MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[25], AudioHandler.AudioType.SFX);
                                    ResetCombo();
                                    jumpTimer = 0;
                                    jumping = true;
                                    fallTime = 0;
                                    SetWeapon(0);
                                    anim.SetBool("Falling", false);
                                    anim.SetBool("Grounded", false);
                                    SetAttacking(true, 35);
                                    anim.Play("PlayerAirAttack2", -1, 0f);
                                    SpawnAttack(31);
                                    anim.SetInteger("Attack", 1);
                                    AttackMove(axisDistance, playerDirection, 60);
                                    canAct = false;
                                    canActTimer = 20 * act_attack_multiplier;
                                    AirDashCheck = true;
                                    doubleTapTimer = 0;

                                    airActionDone = true;
                                }
                            }

                            // Otherwise a dodge in the air is a parry. It opens the 15-tick window
                            // for the air dash and keeps canAct off until that window closes.
                            if (!airActionDone && (Controller.isButtonPressed(Controller.Keys.Dodge) || inputQueue[2] > 0))
                            {
                                if (!ActionLock())
                                {
                                    if (inputQueue[2] > 0)
                                    {
                                        inputQueue[2] = 0;
                                    }

                                    CameraScript.shakeScreen(5, 30, 0, 30);

                                animMovement.StopAnimation();

                                PlaySFX(18);
                                anim.Play("ParryAir", -1, 0f);
                                anim.SetInteger("Attack", 4);
                                SetAttacking(true, 30);
                                canAct = false;
                                canActTimer = 25;
                                if (PlayerChar == Platformer3D.PlayerCharacter.Semilla)
                                {
                                    SetWeapon(0);
                                }
                                else
                                {
                                    SetWeapon(1);
                                }
                                ResetCombo();

                                Vector3 instpos = transform.position + new Vector3(facingDirection.x, 1.55f);

                                GameObject slashInst = (GameObject)Instantiate(attack_prefab[20]);
                                slashInst.transform.position = instpos;

                                extraVelocity = Vector3.zero;

                                if (doubleTapTimer == 0 && !AirDashCheck)
                                {
                                    doubleTapTimer = doubleTapDuration;
                                }

                                airActionDone = true;
                            }
                            }

                            if (!airActionDone)
                            {
                                // Releasing jump while jumpTimer runs cuts rising speed to 35
                                // percent, so 14.5 becomes about 5.1. Otherwise gravity applies.
                                if (!Controller.isButtonDown(Controller.Keys.Jump) && jumpHoldTimer == 0 && jumping && jumpTimer > 0)
                                {
                                    jumpTimer = 0;
                                    if (moveDirection.y > 0)
                                    {
                                        moveDirection.y *= 0.35f;
                                    }
                                }
                                else if (!MainScr.isGlobalPaused())
                                {
                                    moveDirection.y -= gravity * DeltaTimeGetter.dT;
                                }
                            }
                        }

                    }
                    // No ground clamp is added in the air.
                    clampVelocity = Vector3.zero;

                    finalVelocity = (moveDirection + extraVelocity + forwardExtraVelocity + clampVelocity) * DeltaTimeGetter.dT;

                    if (!MainScr.isGlobalPaused())
                    {
                        charactercontroller.Move(finalVelocity);
                    }

                    resetGravity = false;
                }
            }
        }

        anim.SetInteger("Moving", moving);

        // Lock-on blend values ease toward their targets by 5 per dT unit, so the blend tree
        // changes smoothly.
        anim.SetFloat("LockOnMoving", Mathf.MoveTowards(anim.GetFloat("LockOnMoving"), lockOnMoving, DeltaTimeGetter.dT * 5));
        anim.SetFloat("LockOnForward", Mathf.MoveTowards(anim.GetFloat("LockOnForward"), lockOnForward, DeltaTimeGetter.dT * 5));
        anim.SetFloat("LockOnSide", Mathf.MoveTowards(anim.GetFloat("LockOnSide"), lockOnSide, DeltaTimeGetter.dT * 5));
        anim.SetBool("CanAct", canAct);

        // Only a change of crouch resizes the controller.
        if (crouching != oldCrouch)
        {
            UpdateCCHeight();
        }

        // Passive items with a Timer attribute fire ActEvent every that many dT units per slot,
        // keeping the remainder: with 5, an accumulated 5.02 fires once and leaves 0.02. Silence,
        // cutscenes, pauses and death halt every timer.
        if (MainScr.sys_cutscene == 0 && !MainScr.isGlobalPaused() && !Dead)
        {
            if (!HasStatusEffect(StatusEffectType.SILENCE))
            {
                for (int i = 0; i < GameData.inventory.passiveSlots; i++)
                {
                    Item item = GameData.inventory.GetPassiveEquip(i);
                    if (item != null)
                    {
                        if (item.HasAttribute(ItemAttribute.Timer))
                        {
                            float attrValue = item.GetAttributeValue(ItemAttribute.Timer);

                            GameData.inventory.actTimer[i] += DeltaTimeGetter.dT;

                            if (GameData.inventory.actTimer[i] >= attrValue)
                            {
                                GameData.inventory.actTimer[i] %= attrValue;
                                
                                item.ActEvent();
                            }
                        }
                    }
                }
            }
        }

        // Rebuilding on any health change lets HealthBelow items switch on and off as health
        // crosses their threshold.
        if (player_prevhp != player_hp && condCheck.Contains(ItemCondition.HealthBelow))
        {
            RecheckAttributes();
        }

        player_prevhp = player_hp;

        bouncing = false;

        // Stored for next step's ladder edge detection.
        climbingAxisInput.y = Controller.ThumbStickL.y;

        DoClamp();
    }

    /// <summary>
    /// Keeps the player inside MainScr.CameraBoundary, centred on its position and sized by its
    /// scale. The vertical limits shift down by half the controller height: a boundary at y 0 with
    /// scale 10 and height 1.9 gives -5.95 to 4.05. Being pushed back from an edge may fire that
    /// edge's scene exit.
    /// </summary>
    public void DoClamp(bool skip_check = false)
    {
        if (MainScr.CameraBoundary != null)
        {
            float charHeight = charactercontroller.height * 0.5f;
            Vector2 screenPos = MainScr.CameraBoundary.transform.position;
            Vector2 screenScale = MainScr.CameraBoundary.transform.localScale;
            Vector2 boundsX = new Vector2(screenPos.x - (screenScale.x * 0.5f), screenPos.x + (screenScale.x * 0.5f));
            Vector2 boundsY = new Vector2(screenPos.y - (screenScale.y * 0.5f) - charHeight, screenPos.y + (screenScale.y * 0.5f) - charHeight);
            Vector3 oldPosition = transform.position;
            Vector3 finalPosition = transform.position;
            finalPosition.x = Mathf.Clamp(finalPosition.x, boundsX.x, boundsX.y);
            finalPosition.y = Mathf.Clamp(finalPosition.y, boundsY.x, boundsY.y);
            // Only a real correction can trigger an exit.
            if (finalPosition.x != transform.position.x || finalPosition.y != transform.position.y)
            {
                transform.position = finalPosition;

                Vector2I playerLoc = SceneExits.GetPlayerGridLocation();
                
                // Exits are skipped while a scene is already loading or when the caller passes
                // skip_check.
                if (MainScr.sys_scene_loading == 0 && !skip_check)
                {
                    // Being pushed right means the player passed the left edge, so a Left exit is
                    // tried. Horizontal exits take priority over vertical ones.
                    if (oldPosition.x < finalPosition.x && SceneExits.CanExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Left))
                    {
                        SceneExits.DoExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Left);
                    }
                    else if (oldPosition.x > finalPosition.x && SceneExits.CanExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Right))
                    {
                        SceneExits.DoExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Right);
                    }
                    else
                    {
                        // Vertical exits also need motion in that direction or climbing.
                        if (oldPosition.y > finalPosition.y && (moveDirection.y > 0 || climbing) && SceneExits.CanExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Up))
                        {
                            SceneExits.DoExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Up);
                        }
                        else if (oldPosition.y < finalPosition.y && (moveDirection.y < 0 || climbing) && SceneExits.CanExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Down))
                        {
                            SceneExits.DoExit(playerLoc.x, playerLoc.y, SceneExits.ExitDirection.Down);
                        }
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Runs after the animation update, so the mesh choice and mirroring are applied last each
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if ((int)PlayerChar == 0)
        {
            Mesh_Semilla.transform.gameObject.SetActive(true);
            Mesh_Almu.transform.gameObject.SetActive(false);
            anim.SetBool("Semilla", true);
        }
        else
        {
            Mesh_Semilla.transform.gameObject.SetActive(false);
            Mesh_Almu.transform.gameObject.SetActive(true);
            anim.SetBool("Semilla", false);
        }
        // An x scale of -1 mirrors the model to face left, and the yaw follows facing as well.
        model.transform.rotation = Quaternion.Euler(transform.rotation.x, modelAngle * facingDirection.x, transform.rotation.z);
        model.transform.localScale = new Vector3(facingDirection.x, 1, 1);
    }

    /// <summary>
    /// Runs every physics step while overlapping an enemy hitbox. A hit lands only with zero
    /// invulnerability, alive, not loading and outside cutscenes, so one overlap hits at most once
    /// per invulnerable window.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        EnemyDamage enemyDamage = other.GetComponent<EnemyDamage>();
        if (enemyDamage != null)
        {
            if (enemyDamage.active == true && enemyDamage.enabled == true && invincibility_frames == 0 && !Dead && !DebugMapSelector.loading && MainScr.sys_cutscene.Equals(0))
            {
                // During roll invulnerability only non-dodgeable hits land; antiDmg hitboxes and
                // negative damage never do.
                if (dodge <= 0 || !enemyDamage.dodgeable)
                {
                    if (!enemyDamage.antiDmg && enemyDamage.AttackDmg >= 0)
                    {
                        // The shield absorbs the whole hit and is used up, giving 90 invulnerable
                        // ticks and a 25-tick combat pause.
                        if (NegateDamage)
                        {
                            MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[26], AudioHandler.AudioType.SFX);
                            shieldFX1.GetComponent<ParusheeShieldManager>().active = false;
                            shieldFX1.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                            shieldFX2.Play();
                            CameraScript.shakeScreen(15, 10, 0, 30);
                            MainScr.sys_combatpaused = 25;
                            invincibility_frames = 90;
                            NegateDamage = false;
                        }
                        else
                        {
                            // Magic hits use magical defense and the rest physical; both add item
                            // bonuses, and the curse multiplier applies to the attack.
                            float finalDamage = 0;
                            if (enemyDamage.dmgType == EnemyDamage.DamageType.Magic)
                            {
                                finalDamage = StatCalc.GetDamage(enemyDamage.AttackDmg * enemy_damage_multiplier, mag_defense + bonus_mag_defense);
                            }
                            else
                            {
                                finalDamage = StatCalc.GetDamage(enemyDamage.AttackDmg * enemy_damage_multiplier, phys_defense + bonus_phys_defense);
                            }

                            if (damage_reduce_multiplier > 0)
                            {
                                // Example: 40 damage with a reduction of 0.25 loses ceil(10) and
                                // leaves 30.
                                finalDamage -= Mathf.CeilToInt(finalDamage * damage_reduce_multiplier);
                            }

                            // Scaled by 1 + 1.5 × MomoEvent[100] and rounded up; a value of 0
                            // there leaves damage unchanged.
                            float calculateMomoNo = 1f + (1.5f * GameData.current.MomoEvent[100]);
                            finalDamage = (int)(Mathf.Ceil(finalDamage * calculateMomoNo));

                            // These flags replace the computed damage with a share of maximum
                            // health: half (150 of 300) or, checked last so it wins, 34 percent
                            // (102).
                            if (enemyDamage.DoesHalfDamage)
                            {
                                finalDamage = (int)(Mathf.Ceil((player_maxhp * 50) / 100));
                            }

                            if (enemyDamage.collisionDmg)
                            {
                                finalDamage = (int)(Mathf.Ceil((player_maxhp * 34) / 100));
                            }

                            player_hp -= finalDamage;
                            // Draining heals the enemy by 1 percent of its maximum, capped at the
                            // maximum, and refreshes its HP display.
                            if (enemyDamage.DrainPlayerHealth)
                            {
                                enemyDamage.enemy.hp += Mathf.Ceil((enemyDamage.enemy.max_hp * 1) / 100);
                                if (enemyDamage.enemy.hp > enemyDamage.enemy.max_hp)
                                {
                                    enemyDamage.enemy.hp = enemyDamage.enemy.max_hp;
                                }
                                enemyDamage.enemy.hp2 = enemyDamage.enemy.hp;

                                enemyDamage.enemy.HPDisplay();
                            }
                            if (player_hp <= 0 && GameData.inventory.IsEquipped("fatalsurvive") && !HasStatusEffect(StatusEffectType.SILENCE))
                            {
                                // Random.Range with int arguments excludes the upper bound, giving
                                // 1 to 9, so there is a 1-in-9 chance to survive at 1 health.
                                float fatalSurviveTrigger = Random.Range(1, 10);

                                if (fatalSurviveTrigger == 1)
                                {
                                    player_hp = 1;
                                }
                            }

                            // "insanemode" makes every accepted hit fatal.
                            if (GameData.inventory.IsEquipped("insanemode"))
                            {
                                player_hp = 0;
                            }
                            player_hp2 = player_hp;

                            if (finalDamage >= 0)
                            {
                                Vector3 divider = new Vector3(0, 1.5f, 0);
                                MainScr.GameHUDObj.GetComponent<HUDMain>().CreatePlayerDamageFX(finalDamage.ToString(), this.gameObject, transform.position + divider);
                            }

                            if (BossHPBarScr.BossEnemyComponent != null)
                            {
                                BossHPBarScr.BossEnemyComponent.BossDropItem = false;
                            }

                            CameraScript.shakeScreen(20, 15, 0, 30);
                            
                            Controller.setRumble(0.55f, 0.55f, 0.5f, 0);

                            // Without hyperarmor the hit interrupts everything: ladder, attack,
                            // charge, roll, combo, crouch and velocities. One of two hurt clips
                            // plays, and the player is knocked 8 away horizontally and 7.5 upward.
                            if (!hyperarmorOn && !hyperarmorAlwaysOn)
                            {
                                canAct = true;
                                if (attack_instance != null && attack_instance.GetComponent<PlayerDamage>() != null && attack_instance.GetComponent<PlayerDamage>().destroyWhenPlayerHurt)
                                {
                                    Destroy(attack_instance.gameObject);
                                }

                                if (climbing)
                                {
                                    SetClimbing(false);
                                    resetGravity = true;
                                }
                                PlayHurtEffects();
                                // Random.Range(1, 3) returns 1 or 2.
                                int getRandomHurtAnim = Random.Range(1, 3);
                                if (getRandomHurtAnim == 1)
                                {
                                    anim.Play("PlayerHurt", -1, 0f);
                                }
                                else if (getRandomHurtAnim == 2)
                                {
                                    anim.Play("PlayerHurtAlt", -1, 0f);
                                }
                                fallTime = 0;

                                SetWeapon(-1);

                                anim.SetBool("Hurt", true);
                                anim.SetBool("QuickSpell", false);
                                anim.SetBool("HardLanding", false);
                                anim.SetBool("Crouch", false);
                                crouching = false;
                                attacking = false;
                                canAct = false;
                                canActTimer = 15;
                                ResetCombo();
                                dodge = 0;
                                ClearVelocities();
                                SetHurtFace();

                                if (player_hp > 0)
                                {
                                    MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[0], AudioHandler.AudioType.SFX);
                                }

                                charge_step = 0;

                                charge_check1 = false;
                                charge_check2 = false;
                                charge_check3 = false;
                                charge_check4 = false;
                                charge_check5 = false;

                                float hurtMoveMultiplier = 8;
                                Vector3 direction = transform.position - other.transform.position;
                                direction.y = 0;
                                direction.z = 0;
                                direction.Normalize();
                                // If the player and the hitbox share x, the direction normalises
                                // to zero, and the hitbox's forward decides the side.
                                if (direction.sqrMagnitude != 0)
                                {
                                    extraVelocity.x = hurtMoveMultiplier * direction.x;
                                }
                                else
                                {
                                    extraVelocity.x = hurtMoveMultiplier * enemyDamage.forward.x;
                                }
                                extraVelocity.y = 7.5f;
                            }
                            // Invulnerability is granted even with hyperarmor.
                            invincibility_frames = 90 + iframe_bonus;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A jelly pad restores the double jump and air dash and arms a bounce for the next movement
    /// step. A ladder becomes the climb target unless already climbing.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        JellyCollider jelly = other.GetComponent<JellyCollider>();

        if (jelly != null)
        {
            jelly.Activate();
            bouncing = true;
            bounceForce = jelly.bounceForce * jellyPadAdjustment;
            ResetJumpCheck();
        }

        Ladder ladder = other.GetComponent<Ladder>();
        if (ladder != null)
        {
            if (!climbing)
            {
                climbingInstance = ladder;
            }
            canClimb = true;
        }
    }

    void OnTriggerExit(Collider other)
    {

    }
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Collider colCheck = hit.gameObject.GetComponent<Collider>();

        // Hitting a ceiling while rising stops upward speed, so the player does not stick to it.
        if (moveDirection.y > 0 && (charactercontroller.collisionFlags & CollisionFlags.Above) != 0)
        {
            moveDirection.y = 0;
        }

        // Touching an enemy while not moving horizontally pushes the player away from the enemy's
        // centre at 4 per dT unit, leftward when the centres are level.
        if (hit.gameObject.GetComponent<CommonEnemy>() && moveDirection.x == 0 && (charactercontroller.bounds.max.x > colCheck.bounds.min.x || charactercontroller.bounds.min.x < colCheck.bounds.max.x))
        {
            if (charactercontroller.bounds.center.x > colCheck.bounds.center.x)
            {
                pushDirection.x = 1;
                charactercontroller.Move(pushDirection * 4 * DeltaTimeGetter.dT);
            }
            else if (charactercontroller.bounds.center.x <= colCheck.bounds.center.x)
            {
                pushDirection.x = -1;
                charactercontroller.Move(pushDirection * 4 * DeltaTimeGetter.dT);
            }
        }

        // Any other surface clears currentPlatform, so it names the platform touched by the latest
        // hit.
        if (hit.gameObject.tag == "ghost_platform" || hit.gameObject.GetComponent<GhostPlatform>())
        {
            currentPlatform = hit.gameObject.GetComponent<GhostPlatform>();
        }
        else {
            if(currentPlatform != null) {
                currentPlatform = null;
            }
        }
    }

    /// <summary>
    /// Spawns a melee hitbox. It ends any roll, replaces the previous hitbox, parents the new one
    /// to the player so it follows, faces it 90 degrees times facing and mirrors its slash arcs.
    /// Damage is then computed from stats and copied to every PlayerDamage under it.
    /// </summary>
    void SpawnAttack(int prefabIndex)
    {
        dodge = 0;
        dodgeVelocityTimer = 0;

        if (attack_instance != null)
        {
            Destroy(attack_instance);
        }
        attack_instance = (GameObject)Instantiate(attack_prefab[prefabIndex]);

        attack_instance.transform.SetParent(transform, true);
        attack_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
        attack_instance.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        // The mirrored angle from the first child is applied to every child with a SlashArcMesh.
        if (attack_instance.transform.GetChild(0) != null)
        {
            //fix so attacks does not face negative
            float xi = facingDirection.x;
            var rot3 = attack_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            rot3.x *= Mathf.Sign(rot3.x) * xi;

            for (int i = 0; i < attack_instance.transform.childCount; i++)
            {
                if (attack_instance.transform.GetChild(i))
                {
                    if (attack_instance.transform.GetChild(i).GetComponent<SlashArcMesh>())
                    {
                        attack_instance.transform.GetChild(i).transform.localRotation = Quaternion.Euler(rot3);
                    }
                }
            }
        }

        PlayerDamage attackDamage = attack_instance.GetComponent<PlayerDamage>();

        if (attackDamage != null)
        {
            if (attackDamage.DmgType == PlayerDamage.DamageType.Physical)
            {
                // Example: base 10 plus phys_attack 5 is 15; SwordID 2 gives ceil(18.75) = 19 and
                // SwordID 3 gives ceil(3.75) = 4. Other ids use 1.
                int p_atk = GetCalculatedPhysAttack(attackDamage.PhysDmg);
                float mul = 1f;
                if (SwordID == 0)
                {
                    mul = 1f;
                }
                else if (SwordID == 1)
                {
                    mul = 1f;
                }
                else if (SwordID == 2)
                {
                    mul = 1.25f;
                }
                else if (SwordID == 3)
                {
                    mul = 0.25f;
                }
                else if (SwordID == 10)
                {
                    mul = 1f;
                }
                else if (SwordID == 11)
                {
                    mul = 1f;
                }

                attackDamage.PhysDmg = (int)Mathf.Ceil(p_atk * mul);
            }
            else if (attackDamage.DmgType == PlayerDamage.DamageType.Magical)
            {
                int m_atk = GetCalculatedMagAttack(attackDamage.MagDmg);
                attackDamage.MagDmg = m_atk;
            }
            else if (attackDamage.DmgType == PlayerDamage.DamageType.Both)
            {
                // "Both" does not apply the sword multiplier.
                int p_atk = GetCalculatedPhysAttack(attackDamage.PhysDmg);
                int m_atk = GetCalculatedMagAttack(attackDamage.MagDmg);

                attackDamage.PhysDmg = p_atk;
                attackDamage.MagDmg = m_atk;
            }

            // GetComponentsInChildren includes the root, so nested hitboxes deal the same totals.
            PlayerDamage[] children = attackDamage.transform.GetComponentsInChildren<PlayerDamage>();
            foreach (PlayerDamage child in children)
            {
                child.PhysDmg = attackDamage.PhysDmg;
                child.MagDmg = attackDamage.MagDmg;
            }

            if (MainScr.sys_debug == 1f)
            {
                print("Calculated phys damage: " + attackDamage.PhysDmg + ", mag damage: " + attackDamage.MagDmg);
            }
        }
    }

    /// <summary>
    /// Adds base plus bonus attack unless told not to, then the buff share, then the increase and
    /// the curse. Example: 10 + 5 = 15; a 0.5 buff adds ceil(7.5) = 8 for 23; a 0.2 increase adds
    /// ceil(4.6) = 5 for 28; a curse gives ceil(22.4) = 23.
    /// </summary>
    public int GetCalculatedPhysAttack(int p_atk, bool add_phys_attack_stats = true)
    {
        if (add_phys_attack_stats)
        {
            p_atk += (int)(phys_attack + bonus_phys_attack);
        }

        // The buff counts only while attackBuffTimer is above zero.
        int calculateBattleBuff = Mathf.CeilToInt(p_atk * attackBuff * (attackBuffTimer > 0 ? 1f : 0f));
        int final = p_atk + calculateBattleBuff;

        if (damage_increase_multiplier > 0)
        {
            final += Mathf.CeilToInt(final * damage_increase_multiplier);
        }

        if (cursed)
        {
            final = Mathf.CeilToInt(final * 0.8f);
        }

        return final;
    }

    /// <summary>
    /// Same order as the physical version, using magic attack.
    /// </summary>
    public int GetCalculatedMagAttack(int m_atk, bool add_mag_attack_stats = true)
    {
        if (add_mag_attack_stats)
        {
            m_atk += (int)(mag_attack + bonus_mag_attack);
        }

        int calculateBattleBuff = Mathf.CeilToInt(m_atk * attackBuff * (attackBuffTimer > 0 ? 1f : 0f));
        int final = m_atk + calculateBattleBuff;

        if (damage_increase_multiplier > 0)
        {
            final += Mathf.CeilToInt(final * damage_increase_multiplier);
        }

        if (cursed)
        {
            final = Mathf.CeilToInt(final * 0.8f);
        }

        return final;
    }

    /// <summary>
    /// Display value: base plus bonus plus the buff share of base, truncated. Curse and
    /// damage_increase_multiplier are not included.
    /// </summary>
    public int GetPhysAttack()
    {
        int calculateBattleBuff = Mathf.CeilToInt(phys_attack * attackBuff * (attackBuffTimer > 0 ? 1f : 0f));

        int final = (int)(phys_attack + bonus_phys_attack + calculateBattleBuff);
        return final;
    }

    public int GetMagAttack()
    {
        int calculateBattleBuff = Mathf.CeilToInt(mag_attack * attackBuff * (attackBuffTimer > 0 ? 1f : 0f));

        int final = (int)(mag_attack + bonus_mag_attack + calculateBattleBuff);
        return final;
    }

    /// <summary>
    /// Example: 20 damage while cursed (0.8) with a 0.5 buff active gives ceil(20 × 1.3) = 26.
    /// </summary>
    public int ApplyDamageMod(int dmg)
    {
        return (int)Mathf.Ceil(dmg * (damage_multiplier + attackBuff * (attackBuffTimer > 0 ? 1f : 0f)));
    }

    /// <summary>
    /// Sets the animator bool and the field together. cooldown is the tick count after which Timers
    /// ends the attack, and the position is recorded at this call.
    /// </summary>
    public void SetAttacking(bool atk, float cooldown)
    {
        anim.SetBool("Attacking", atk);
        attacking = atk;
        attacking_cooldown = cooldown;
        attacking_position = transform.position;

        if (atk)
        {
            MainScr.ResetHUDTimer();
        }
    }

    /// <summary>
    /// Restores the double jump, the air dash and the air parry window.
    /// </summary>
    public void ResetJumpCheck()
    {
        doubleTapTimer = 0;
        DoubleJumpCheck = false;
        AirDashCheck = false;
    }

    void SetKickChestAnimation ()
    {
        anim.Play("KickChest", -1, 0f);
        anim.SetBool("KickingChest", true);
    }
    
    void PlayHurtEffects()
    {
        HurtFX.Play();
        HurtFX2.Play();
    }

    void AttackMove(float axisDistance, Vector3 playerDirection, int cooldown)
    {
    }

    public void ResetCombatIdle()
    {
        combatIdleTimer = 0;
        anim.SetBool("Combat", false);
    }

    public void ResetCombo()
    {
        combo = 0;
        heavycombo = 0;
        combo_grace = 0;
    }

    public GameObject GetArrowInstance()
    {
        return arrow_instance;
    }

    public void ResetBuffs()
    {
        BuffParticle1.active = false;
        BuffParticle2.active = false;
        attackBuffTimer = 0;
        attackBuff = 0;
    }

    public void RecheckAttributes()
    {
        UpdateAttributes();
    }

    public void UpdateEquipDisplay()
    {
        
    }

    /// <summary>
    /// Rebuilds every modifier from scratch: defaults first, then each passive slot, then curse.
    /// Active items add their attributes; percentage kinds scale base stats and flat kinds add
    /// values.
    /// </summary>
    public void UpdateAttributes()
    {
        bool xpMultiplierActive = true;

        speed_multiplier = 1f;
        defense_multiplier = 0f;
        damage_reduce_multiplier = 0; 
        damage_increase_multiplier = 0;
        damage_multiplier = 1f;
        enemy_damage_multiplier = 1f;

        xp_multiplier = 1f;
        act_attack_multiplier = 1f;

        iframe_bonus = 0;
        
        hyperarmorAlwaysOn = false;
        cursed = false;
        no_status_effects = false;

        bonus_mag_defense = 0;
        bonus_phys_defense = 0;
        bonus_mag_attack = 0;
        bonus_phys_attack = 0;

        condCheck.Clear();

        for (int i = 0; i < GameData.inventory.passiveSlots; i++)
        {
            Item item = GameData.inventory.GetPassiveEquip(i);
            if (item != null)
            {
                // condIsMet true means the item is switched off. Under silence every item is; a
                // HealthBelow item is while health is above its fraction of maximum, or while
                // dead.
                bool condIsMet = false;

                if (HasStatusEffect(StatusEffectType.SILENCE)) {
                    condIsMet = true;
                }
                else if (item.itemDef.HasConditions() && item.HasCondition(ItemCondition.HealthBelow))
                {
                    condCheck.Add(ItemCondition.HealthBelow);

                    // Example: a fraction of 0.3 with a maximum of 300 gives 90. At 100 health the
                    // item is off; at 90 or below it is on.
                    float healthBelowVal = item.GetConditionValue(ItemCondition.HealthBelow) * player_maxhp;
                    if (player_hp > healthBelowVal || Dead)
                    {
                        condIsMet = true;
                    }
                }

                // ConditionActivateEvent and ConditionDeactivateEvent fire only when
                // conditionPassive changes, not on every rebuild.
                if (condIsMet)
                {
                    if(GameData.inventory.conditionPassive[i]){
                        GameData.inventory.conditionPassive[i] = false;
                        item.ConditionDeactivateEvent();
                    }
                }
                else
                {
                    if (!GameData.inventory.conditionPassive[i]){
                        GameData.inventory.conditionPassive[i] = true;
                        item.ConditionActivateEvent();
                    }

                    if (item.itemDef.HasAttributes())
                    {
                        if (item.HasAttribute(ItemAttribute.SpeedUp))
                        {
                            speed_multiplier += item.GetAttributeValue(ItemAttribute.SpeedUp);
                        }
                        if (item.HasAttribute(ItemAttribute.DefenseUp))
                        {
                            // With base 2 and a DefenseUp of 0.5 this adds 1.
                            bonus_phys_defense += phys_defense * item.GetAttributeValue(ItemAttribute.DefenseUp);
                            bonus_mag_defense += mag_defense * item.GetAttributeValue(ItemAttribute.DefenseUp);
                        }
                        if (item.HasAttribute(ItemAttribute.PhysDefenseUp))
                        {
                            bonus_phys_defense += phys_defense * item.GetAttributeValue(ItemAttribute.PhysDefenseUp);
                        }
                        if (item.HasAttribute(ItemAttribute.MagDefenseUp))
                        {
                            bonus_mag_defense += mag_defense * item.GetAttributeValue(ItemAttribute.MagDefenseUp);
                        }

                        if (item.HasAttribute(ItemAttribute.DefenseStatUp))
                        {
                            bonus_phys_defense += item.GetAttributeValue(ItemAttribute.DefenseStatUp);
                            bonus_mag_defense += item.GetAttributeValue(ItemAttribute.DefenseStatUp);
                        }
                        if (item.HasAttribute(ItemAttribute.PhysDefenseStatUp))
                        {
                            bonus_phys_defense += item.GetAttributeValue(ItemAttribute.PhysDefenseStatUp);
                        }
                        if (item.HasAttribute(ItemAttribute.MagDefenseStatUp))
                        {
                            bonus_mag_defense += item.GetAttributeValue(ItemAttribute.MagDefenseStatUp);
                        }

                        if (item.HasAttribute(ItemAttribute.DamageUp))
                        {
                            bonus_mag_attack += mag_attack * item.GetAttributeValue(ItemAttribute.DamageUp);
                            bonus_phys_attack += phys_attack * item.GetAttributeValue(ItemAttribute.DamageUp);
                        }
                        if (item.HasAttribute(ItemAttribute.PhysDamageUp))
                        {
                            bonus_phys_attack += phys_attack * item.GetAttributeValue(ItemAttribute.PhysDamageUp);
                        }
                        if (item.HasAttribute(ItemAttribute.MagDamageUp))
                        {
                            bonus_mag_attack += mag_attack * item.GetAttributeValue(ItemAttribute.MagDamageUp);
                        }

                        if (item.HasAttribute(ItemAttribute.DamageStatUp))
                        {
                            bonus_mag_attack += item.GetAttributeValue(ItemAttribute.DamageStatUp);
                            bonus_phys_attack += item.GetAttributeValue(ItemAttribute.DamageStatUp);
                        }
                        if (item.HasAttribute(ItemAttribute.PhysDamageStatUp))
                        {
                            bonus_phys_attack += item.GetAttributeValue(ItemAttribute.PhysDamageStatUp);
                        }
                        if (item.HasAttribute(ItemAttribute.MagDamageStatUp))
                        {
                            bonus_mag_attack += item.GetAttributeValue(ItemAttribute.MagDamageStatUp);
                        }

                        if (item.HasAttribute(ItemAttribute.InvFrameBonus))
                        {
                            iframe_bonus += item.GetAttributeValue(ItemAttribute.InvFrameBonus);
                        }
                        // ActAttack multiplies rather than adds, so two items at 0.8 give 0.64.
                        if (item.HasAttribute(ItemAttribute.ActAttack))
                        {
                            act_attack_multiplier *= item.GetAttributeValue(ItemAttribute.ActAttack);
                        }
                        if (item.HasAttribute(ItemAttribute.HyperArmor))
                        {
                            hyperarmorAlwaysOn = true;
                        }
                        if (item.HasAttribute(ItemAttribute.ReduceDamage))
                        {
                            damage_reduce_multiplier += item.GetAttributeValue(ItemAttribute.ReduceDamage);
                            // Reductions from several items add up but cap at 1. At 1 the computed
                            // damage is fully removed, though the half and collision flags still
                            // apply.
                            damage_reduce_multiplier = Mathf.Clamp(damage_reduce_multiplier, 0f, 1f);
                        }
                        if (item.HasAttribute(ItemAttribute.IncreaseDamage))
                        {
                            damage_increase_multiplier += item.GetAttributeValue(ItemAttribute.IncreaseDamage);
                            damage_increase_multiplier = Mathf.Clamp(damage_increase_multiplier, 0f, 1f);
                        }
                        if (item.HasAttribute(ItemAttribute.XPMultiplier) && xpMultiplierActive)
                        {
                            xp_multiplier += item.GetAttributeValue(ItemAttribute.XPMultiplier);
                        }
                        // NoXPGain forces 0 and blocks XPMultiplier items in later slots; an
                        // earlier slot's bonus is wiped by the 0.
                        if (item.HasAttribute(ItemAttribute.NoXPGain))
                        {
                            xp_multiplier = 0;
                            xpMultiplierActive = false;
                        }
                        if(item.HasAttribute(ItemAttribute.NoStatusEffects)){
                            // no_status_effects is cleared at the start of each rebuild
                            // and set again here while the item is equipped.
                            no_status_effects = true;
                        }
                    }
                }
            }
        }


        // Curse is applied after the loop, so it takes effect under silence too.
        if (HasStatusEffect(StatusEffectType.CURSE))
        {
            damage_multiplier *= 0.8f;
            enemy_damage_multiplier = 1.2f;
            cursed = true;
        }
    }

    public static float status_threshold = 1f;
    /// <summary>
    /// One entry per StatusEffectType, since ApplyStatusEffect never adds a second entry of a type
    /// already present.
    /// </summary>
    public static List<StatusEffect> status_effects = new List<StatusEffect>();
    /// <summary>
    /// Entries ticked by Timers: active time first, then duration.
    /// </summary>
    public static List<StatusEffect> status_thresholds = new List<StatusEffect>();

    /// <summary>
    /// Ignored under NoStatusEffects, at zero health or when dead. A repeat only extends the
    /// duration if the new one is longer and skips the rebuild, since stats do not change; a new
    /// type triggers UpdateAttributes.
    /// </summary>
    public static void ApplyStatusEffect(StatusEffectType t, float d)
    {
        if (no_status_effects)
        {
            return;
        }

        if (player_hp > 0 && !Dead)
        {
            StatusEffect st = status_effects.Find(x => x.type == t);
            if (st != null)
            {
                if (d > st.duration)
                {
                    st.duration = d;
                }
                return;
            }
            status_effects.Add(new StatusEffect(t, d));

            MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
        }
    }

    public static bool HasStatusEffect(StatusEffectType t)
    {
        return status_effects.Exists(x => x.type == t);
    }

    /// <summary>
    /// Rebuilds attributes even if the effect was not present.
    /// </summary>
    public static void RemoveStatusEffect(StatusEffectType t)
    {
        StatusEffect st = status_effects.Find(x => x.type == t);

        if (st != null)
        {
            status_effects.Remove(st);
        }

        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
    }

    /// <summary>
    /// Also clears the attack buff.
    /// </summary>
    public static void ClearStatusEffects()
    {
        status_effects.Clear();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
        MainScr.PlayerObj.GetComponent<Platformer3D>().ResetBuffs();
    }

    /// <summary>
    /// With true it also resets the combo and destroys the hitbox; melee starts pass false to keep
    /// the chain.
    /// </summary>
    public void ClearVelocities(bool ResetMeleeCombo = true)
    {
        if (ResetMeleeCombo)
        {
            ResetCombo();
            if (attack_instance != null)
            {
                Destroy(attack_instance);
            }
        }

        dodge = 0;
        dodgeVelocityTimer = 0;
        moveDirection = new Vector3(0, 0, 0);
        extraVelocity = new Vector3(0, 0, 0);
        forwardExtraVelocity = new Vector3(0, 0, 0);
        forwardSpeedPower = 0;
        forwardSpeed = forwardSpeedPower;
    }

    /// <summary>
    /// Divides the horizontal components and zeroes vertical ones: a reducer of 2 turns 6 into 3.
    /// </summary>
    public void ReduceVelocities(float reducer)
    {
        dodge = 0;
        dodgeVelocityTimer = 0;
        moveDirection = new Vector3(moveDirection.x / reducer, 0, moveDirection.z);
        extraVelocity = new Vector3(extraVelocity.x / reducer, 0, extraVelocity.z);
        forwardExtraVelocity = new Vector3(forwardExtraVelocity.x / reducer, 0, forwardExtraVelocity.z);
        forwardSpeedPower = forwardSpeedPower / reducer;
        forwardSpeed = forwardSpeedPower;
    }

    /// <summary>
    /// Height above the ladder bottom, clamped to its length, or -1 with no ladder.
    /// </summary>
    public float GetStartClimbPosition()
    {
        if (climbingInstance != null)
        {
            Vector3 ladderTopPos = climbingInstance.top.transform.position;
            Vector3 ladderBottomPos = climbingInstance.bottom.transform.position;

            float ladderHeight = Vector3.Distance(ladderTopPos, ladderBottomPos);

            float posDistance = transform.position.y - ladderBottomPos.y;

            return Mathf.Clamp(posDistance, 0, ladderHeight);
        }
        return -1;
    }

    /// <summary>
    /// Mounting sets climbingPosition from the current height. Within 0.05 of the top, moving up
    /// does not attach, while moving down places the player ladder_top_distance below the top,
    /// starts mountDelay and plays the enter clip. Leaving with a delay only starts dismountDelay.
    /// fallStep resets in every case.
    /// </summary>
    public void SetClimbing(bool c, float delay = 0, float dir = 0)
    {
        float mountStopThreshold = 0.05f; //This is to stop the "slide effect" when ducking on the ladder...
        bool doingMagic = false;

        if (climbingInstance != null)
        {
            if (c)
            {
                climbingPosition = 0;

                Vector3 ladderTopPos = climbingInstance.top.transform.position;
                Vector3 ladderBottomPos = climbingInstance.bottom.transform.position;

                ladderTopPos.z = transform.position.z;
                ladderBottomPos.z = transform.position.z;

                float ladderHeight = Vector3.Distance(ladderTopPos, ladderBottomPos);

                float posDistance = transform.position.y - ladderBottomPos.y;

                climbingPosition = Mathf.Clamp(posDistance, 0, ladderHeight);

                // Example: on a 6-unit ladder, standing 5.98 above the bottom counts as being at
                // the top.
                if (ladderHeight - posDistance < mountStopThreshold)
                {
                    if (dir > 0)
                    {
                        doingMagic = true;
                    }
                    else
                    {
                        mountDelay = delay;
                        climbingPosition = Mathf.Clamp(posDistance - ladder_top_distance, 0, ladderHeight);
                        Vector3 newPos = Vector3.Lerp(ladderBottomPos, ladderTopPos, climbingPosition / ladderHeight);

                        if (lightController)
                        {
                            lightController.LerpIntoPosition(newPos, delay);
                        }

                        transform.position = newPos;
                        anim.Play("PlayerLadderEnter", -1, 0f);
                    }
                }


                if (!doingMagic)
                {
                    moveDirection.x = 0;
                    anim.SetInteger("Climbing", 1);
                    climbing = c;
                }
            }
            else if (!c)
            {
                // With a delay, climbing stays true until the dismount code calls again with none.
                if (delay <= 0)
                {
                    dismountDelay = 0;
                    anim.SetInteger("Climbing", 0);
                    climbing = c;
                }
                else
                {
                    dismountDelay = delay;
                }
            }
        }
        else
        {
            moveDirection.x = 0;
            anim.SetInteger("Climbing", 0);
            climbing = false;
        }

        fallStep = 0;
    }

    /// <summary>
    /// While the roll travels, extraVelocity is dash direction × DodgeVelocity × Clamp(timer·4 /
    /// DodgeDuration, 0.25, 1). When it ends, any leftover extraVelocity, from a roll or knockback,
    /// becomes run speed once, so momentum carries on.
    /// </summary>
    void UpdateDodgeVelocity()
    {

        if (dodgeVelocityTimer > 0)
        {
            extraVelocity = dashDirection * dashMovement * Mathf.Clamp(dodgeVelocityTimer * 4 / DodgeDuration, 0.25f, 1);
            extraVelocity.y = 0;
        }
        else if (dodgeVelocityTimer <= 0 && extraVelocity != Vector3.zero)
        {
            moveDirection.x = extraVelocity.x;
            forwardSpeedPower = Mathf.Abs(moveDirection.x);
            forwardSpeed = forwardSpeedPower;
            extraVelocity = Vector3.zero;
        }

        // Attacks cancel any extra velocity.
        if (attacking)
        {
            extraVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Rounds up, caps at maximum health and syncs player_hp2.
    /// </summary>
    public static void Heal(float amt)
    {
        player_hp += Mathf.Ceil(amt);

        player_hp = Mathf.Min(player_hp, player_maxhp);

        player_hp2 = player_hp;
    }

    public static void AddXP(int xp)
    {
    }

    public void PlaySFX(int soundID)
    {
        MainScr.audioHandler.PlayOneShot(source, audioPooler, sfx[soundID], AudioHandler.AudioType.SFX);
    }

    /// <summary>
    /// Keeps the current depth. Resetting gravity and fallTime stops fall speed or a hard landing
    /// carrying through the teleport.
    /// </summary>
    public void Teleport(Vector3 pos)
    {
        Vector3 newPos = new Vector3(pos.x, pos.y, transform.position.z);
        transform.position = newPos;
        resetGravity = true;
        fallTime = 0;
    }

    /// <summary>
    /// Both shapes keep the controller's bottom at the transform origin: centre 0.6 with height 1.2
    /// when crouching, centre 0.95 with height 1.9 when standing.
    /// </summary>
    void UpdateCCHeight()
    {
        if (crouching)
        {
            charactercontroller.center = new Vector3(0, 0.6f, 0);
            charactercontroller.height = 1.2f;
        }
        else
        {
            charactercontroller.center = new Vector3(0, ccBaseheight / 2, 0);
            charactercontroller.height = ccBaseheight;
        }
    }

}
