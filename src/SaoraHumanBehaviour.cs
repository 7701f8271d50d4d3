/*
 * Drives a boss enemy as a tick-based state machine built on CommonEnemy. FixedUpdate looks at
 * pattern and calls one PatternNN method. That method fires its effects and spawns attack objects
 * once each, as step passes fixed thresholds, with flags in step_checks keeping each event to a
 * single run. When a pattern ends it rewinds step, often to a negative value that becomes idle
 * time, then calls RNG for the next pattern and ResetChecks to clear the flags. Dropping under a
 * quarter of max HP switches to one repeating phase-two attack, and a hit interrupts into a short
 * recovery pattern. EnemyDeath hands control to a timed death sequence that also shuts down the
 * companion jellyfish.
 */
using UnityEngine;
using Fungus;

public class SaoraHumanBehaviour : CommonEnemy {

    [Header("Boss Behaviour")]
    public GameObject HeadMesh;

    public AudioClip[] SFX;

    public GameObject PostSaoraCut;
    public GameObject JellyfishObj;
    public SaoraJellyfishBehaviour Jellyfish;
    /// <summary>
    /// Set once, when HP first drops under a quarter of max_hp; from then on RNG always returns
    /// pattern 6.
    /// </summary>
    public bool phase2Threshold;

    private float step2;
    /// <summary>
    /// Selects which PatternNN method FixedUpdate runs; 8 is the death sequence. RNG yields only 1
    /// to 5 and 7 in phase one, and 6 in phase two. Pattern 0 is reached only when this field is
    /// set elsewhere, such as in the inspector.
    /// </summary>
    public int pattern = 2;

    /// <summary>
    /// Accumulator for the repeating death sound in Pattern08; the clip plays again each time this
    /// passes 20.
    /// </summary>
    private float deathSFXstep;

    public GameObject deathFX;

    public ParticleSystem[] HealFx;
    public ParticleSystem[] HitGroundFx;
    public ParticleSystem[] BodyHitGroundFx;
    /// <summary>
    /// Deactivated by the death sequence when dead_step passes 300.
    /// </summary>
    public GameObject[] Doors;

    /// <summary>
    /// Holds only the most recently spawned attack object, and that is the one the hurt,
    /// phase-change and death handlers destroy; earlier spawns in the same pattern are no longer
    /// referenced here.
    /// </summary>
    public GameObject attack_obj_instance;

    public GameObject[] attack_obj_prefab;

    public Animator anim;

    /// <summary>
    /// One-shot flags for the running pattern: index n records that its n-th event has fired, so a
    /// threshold that stays crossed over many ticks spawns only once. They must be cleared with
    /// ResetChecks whenever the pattern changes.
    /// </summary>
    private bool[] step_checks;

    private Vector3 initPos, dist, PlayerPos;

    private Platformer3D p3d;
    private GameObject main;

    private bool BossSong;
    /// <summary>
    /// Icon shown with the item notification when the death sequence awards the drop.
    /// </summary>
    public Sprite NotificationIcon;


    /// <summary>
    /// Adds an audio pooler and links it to source before anything plays through it. Removes the
    /// boss if MomoEvent[109] is already 1; the death sequence calls GameData.SetFlag(109, 1).
    /// Destroy is deferred by Unity, so the rest of Awake still runs in that frame.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        pooler = this.gameObject.AddComponent<AudioSourcePooler>();
        pooler.audioSource = source;

        if (GameData.current.MomoEvent[109] == 1) {
            Destroy(this.gameObject);
        }
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        main = MainScr.MainObj;

        anim = GetComponent<Animator>();
        anim.Play("Idle", -1, 0f);
        
        initPos = transform.position;

        // 32 flags, of which the patterns here use indices 0 to 2.
        step_checks = new bool[32];
        ResetChecks();
    }

    void AnimationEnd() {
    }

    protected override void SetHurtAnimation() {
    }

    private void SetHurtFace() {

    }

    private void SetStandardFace() {

    }

    /// <summary>
    /// Landing impact: moves the health bar and the effect anchor to new offsets, restarts a strong
    /// screen shake, plays SFX[2] and plays every body-impact particle system.
    /// </summary>
    private void LandFX() {
        if (HealthBarInstance != null) {
            HealthBarInstance.transform.localPosition = new Vector2(-1.66f, 3f);
        }
        EffectOffset = new Vector3(0f, 0.5f, 0f);
        CameraScript.resetScreenShake();
        CameraScript.shakeScreen(60f, 7f, 0);
        MainScr.audioHandler.PlayOneShot(source, pooler, SFX[2], AudioHandler.AudioType.SFX);
        for (int i = 0; i < BodyHitGroundFx.Length; i++) {
            BodyHitGroundFx[i].Play();
        }
    }

    private void SpawnStoneFx() {
        for (int i = 0; i < HitGroundFx.Length; i++) {
            HitGroundFx[i].Play();
        }
    }

    /// <summary>
    /// Plays exactly the same HitGroundFx systems as SpawnStoneFx.
    /// </summary>
    private void SpawnStoneFxLight() {
        for (int i = 0; i < HitGroundFx.Length; i++) {
            HitGroundFx[i].Play();
        }
    }

    /// <summary>
    /// Clears every one-shot flag and step2 but not step, so each caller sets step itself.
    /// </summary>
    private void ResetChecks()
    {
        for (int i = 0; i < step_checks.Length; i++)
        {
            step_checks[i] = false;
        }
        step2 = 0f;
    }

    /// <summary>
    /// Horizontal offset from the player to the boss; the vertical component is dropped.
    /// </summary>
    private void CheckDistanceToPlayer()
    {
        dist = transform.position - MainScr.PlayerObj.transform.position;
        dist.y = 0;
    }

    /// <summary>
    /// In phase one, Random.Range(1, 7) gives 1 to 6, which maps to patterns 1 to 5 and 7. A result
    /// equal to the pattern being left causes a recursive retry, with a one-in-six chance each
    /// time, so the pattern just finished is never picked again directly. In phase two the result
    /// is always 6. Once dead, the pattern is left untouched so the death sequence keeps running.
    /// </summary>
    private void RNG()
    {
        CheckDistanceToPlayer();

        int temp = pattern;

        if (!dead)
        {
            if (!phase2Threshold)
            {
                int temp2 = UnityEngine.Random.Range(1, 7);
                        if (temp2 == 1)
                        {
                            pattern = 1;
                        }
                        else if (temp2 == 2)
                        {
                            pattern = 2;
                        }
                        else if (temp2 == 3)
                        {
                            pattern = 3;
                        }
                        else if (temp2 == 4)
                        {
                            pattern = 4;
                        }
                        else if (temp2 == 5)
                        {
                            pattern = 5;
                        }
                        else if (temp2 == 6)
                        {
                            pattern = 7;
                        }
                        
                        if (temp == pattern)
                        {
                            RNG();
                        }
            }
            else
            {
                pattern = 6;
            }
        }
    }

    /// <summary>
    /// Opening state: after a short delay it activates the jellyfish, arms the item drop and moves
    /// straight to pattern 1 without calling RNG. It is the only place in this class that sets
    /// BossDropItem.
    /// </summary>
    private void Pattern00()
    {
        if (step > 1f)
        {
            Jellyfish.active = true;
            BossDropItem = true;
            step = 0f;
            pattern = 1;
        }
    }

    /// <summary>
    /// Single melee. The first time it runs it starts the boss music, then shows a warning and
    /// spawns attack prefab 0, wired to this enemy for damage. At step 85 it ends and rewinds step
    /// to -70, so the next pattern's first event at step 5 comes 75 steps later.
    /// </summary>
    private void Pattern01()
    {
        if (step > 5f && !step_checks[0])
        {
            if (!BossSong)
            {
                MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(26, true, true);
                BossSong = true;
            }
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + EffectOffset.y, transform.position.z);
            attacking = true;
            anim.Play("Melee1", -1, 0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
            attack_obj_instance.transform.position = transform.position;
            // worldPositionStays is true, so the object keeps the position just set and then moves
            // with the boss.
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[0] = true;
        }

        if (step > 85f)
        {
            attacking = false;
            step = -70f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Same shape as pattern 1, with the Melee3 animation and prefab 1. It rewinds to -120, which
    /// leaves 125 steps before the next pattern's first event.
    /// </summary>
    private void Pattern02()
    {
        if (step > 5f && !step_checks[0])
        {
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + EffectOffset.y, transform.position.z);
            attacking = true;
            anim.Play("Melee3", -1, 0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[1]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[0] = true;
        }

        if (step > 85f)
        {
            attacking = false;
            step = -120f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Three-hit combo: prefabs 0, 1 and 2 spawn at steps 5, 110 and 240, each guarded by its own
    /// flag. Every spawn overwrites attack_obj_instance, so an interrupt destroys only the latest
    /// one. The pattern ends at 420 with step reset to 0, so the next pattern starts almost at
    /// once.
    /// </summary>
    private void Pattern03()
    {
        if (step > 5f && !step_checks[0])
        {
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + EffectOffset.y, transform.position.z);
            attacking = true;
            anim.Play("Melee1", -1, 0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[0] = true;
        }

        if (step > 110f && !step_checks[1])
        {
            anim.Play("Melee3", -1, 0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[1]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[1] = true;
        }

        if (step > 240f && !step_checks[2])
        {
            anim.Play("Melee2", -1, 0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[2]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[2] = true;
        }

        if (step > 420f)
        {
            attacking = false;
            step = 0f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Heal attempt. At step 5, Random.Range(1, 5) gives 1 to 4. Results 1 to 3, three times in
    /// four, abandon the heal and pick another pattern at once, returning before any flag is set.
    /// On 4, stun is zeroed and the heal animation and particles start.
    /// </summary>
    private void Pattern04()
    {
        if (step > 5f && !step_checks[0])
        {
            int Heal = UnityEngine.Random.Range(1, 5);

            if (Heal == 1 || Heal == 2 || Heal == 3)
            {
                step = 0f;
                RNG();
                ResetChecks();
                return;
            }
            else if (Heal == 4)
            {
                stun = 0f;
                anim.SetBool("Healing", true);
                anim.Play("HealStart", -1, 0f);
                for (int i = 0; i < HealFx.Length; i++) {
                    HealFx[i].Play();
                }
            }
            step_checks[0] = true;
        }

        // At step 300 the heal lands: 20 percent of max_hp, rounded up, is added and capped at
        // max_hp. With max_hp 1000 and hp 900, hp rises to 1100 and is clamped to 1000, and hp2 is
        // matched before the display refresh. A hit before this point moves FixedUpdate to pattern
        // 5, so no HP is restored.
        if (step > 300f && !step_checks[1])
        {
            hp += Mathf.Ceil( (max_hp*20f/100f) ); //restore by 20% of max_hp
            if (hp > max_hp)
            {
                hp = max_hp;
            }
            hp2 = hp;
            HPDisplay();
            anim.SetBool("Healing", false);
            step_checks[1] = true;
        }

        // Ends 120 steps after the heal, and the rewind to -120 leaves another 125 steps before
        // the next pattern acts.
        if (step > 420f)
        {
            step = -120f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Recovery after a hit. FixedUpdate switches here while hurt is set, and once step exceeds 10
    /// a new pattern is drawn.
    /// </summary>
    private void Pattern05()
    {
        if (step > 10f)
        {
            step = 0f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Phase-two attack: a warning at step 5 and prefab 3 spawned at 75. At 85, step rewinds to
    /// -240 without calling RNG, so this pattern repeats every 325 steps for the rest of the fight.
    /// </summary>
    private void Pattern06()
    {
        if (step > 5f && !step_checks[0])
        {
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + EffectOffset.y, transform.position.z);
            step_checks[0] = true;
        }

        if (step > 75f && !step_checks[1])
        {
            attacking = true;
            attack_obj_instance = Instantiate(attack_obj_prefab[3]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[1] = true;
        }

        if (step > 85f)
        {
            attacking = false;
            step = -240f;
            ResetChecks();
        }
    }

    /// <summary>
    /// Laser: prefab 4 is parented to the head mesh with zero local rotation and position, and its
    /// first child carries the EnemyDamage component. The pattern ends at 185 with step reset to 0.
    /// </summary>
    private void Pattern07()
    {
        if (step > 5f && !step_checks[0])
        {
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + EffectOffset.y, transform.position.z);
            attacking = true;
            anim.Play("Laser", -1, 0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[4]);
            attack_obj_instance.transform.position = HeadMesh.transform.position;
            attack_obj_instance.transform.SetParent(HeadMesh.transform, true);
            attack_obj_instance.transform.localRotation = Quaternion.identity;
            attack_obj_instance.transform.localPosition = new Vector3(0f, 0f, 0f);
            attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[0] = true;
        }

        // From step 6 the laser's local position is zeroed on every tick, undoing any local offset
        // so it stays at the head mesh's origin.
        if (step > 6f) {
            if (attack_obj_instance != null) {
                attack_obj_instance.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }

        if (step > 185f)
        {
            attacking = false;
            step = 0f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Death sequence, timed by dead_step, which advances here by 60 per second. It rumbles and
    /// repeats a sound until 240. At 300 it gives the rewards, sets the flags, opens the doors and
    /// hides the model. It shows the defeat message at 540, and at 840 it enables the follow-up
    /// cutscene object and destroys the boss. Flags 1 and 2 keep the 300 and 540 events to one run;
    /// EnemyDeath cleared them beforehand.
    /// </summary>
    private void Pattern08()
    {
        dead_step+=1f*Time.deltaTime*60f;

        if (dead_step < 240f)
        {
            CameraScript.shakeScreen(1f, 3f);
            // At 60 units per second, the threshold of 20 puts about a third of a second between
            // plays.
            deathSFXstep += 60f * Time.deltaTime;
            if(deathSFXstep > 20f)
            {                
                MainScr.audioHandler.PlayOneShot(source, pooler, SFX[1], AudioHandler.AudioType.SFX);
                deathSFXstep = 0f;
            }
        }

        if (dead_step > 300f && !step_checks[1])
        {
            // BossDropItem is set in this class only by Pattern00, so the drop depends on that
            // pattern having run.
            if (BossDropItem)
            {

                // Achievs
                MainScr.achievementManager.SetAchievement("ACH14");

                Inventory inventory = GameData.inventory;
                ItemDB itemDB = GameData.itemDatabase;
                string itemName = "saoradrop";
                inventory.Add(itemDB.GetItem(itemName), false, 1);

                MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();
                ItemNotifications.SetNotification(MainScr.GetString("itemget_21"), NotificationIcon);
            }

            MainScr.sys_cutscene = 1;
            MainScr.PlayerObj.GetComponent<Platformer3D>().ClearVelocities();

            // Only the jellyfish object is hidden here; EnemyDeath already switched off its logic.
            JellyfishObj.transform.gameObject.SetActive(false);
            CameraScript.shakeScreen(80f, 4f);
            Controller.setRumble(0.55f, 0.55f, 0.5f);
            // set MomoFlag
            GameData.SetFlag(109, 1);

            GameData.current.UnlockArchive(7);

            Platformer3D.AddMoney(900f);

            for (int i = 0; i < Doors.Length; i++)
            {
                Doors[i].transform.gameObject.SetActive(false);
            }

            MainScr.audioHandler.PlayOneShot(source, pooler, SFX[4], AudioHandler.AudioType.SFX);
            MainScr.MusicControllerObj.GetComponent<MusicController>().fadeOut = true;
            ModelObj.transform.gameObject.SetActive(false);
            step_checks[1] = true;
        }

        if (dead_step > 540f && !step_checks[2])
        {
            BossDefeatedMsg.msg = "boss_dead01";
            BossDefeatedMsg.Activate();
            step_checks[2] = true;
        }

        // deathFX was detached in EnemyDeath, so it is not destroyed together with the boss here.
        if (dead_step > 840f)
        {
            MainScr.achievementManager.SetAchievement("ACH3");
            Platformer3D.ClearStatusEffects();

            PostSaoraCut.SetActive(true);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Does its work only on the first call with hp at or below zero. It clamps hp and makes the
    /// boss invincible. It destroys the pending warning, attack and health bar, plays death_sfx
    /// through a newly spawned sound object at the boss position and stops the music. It also stops
    /// and resets the jellyfish and clears the boss HP bar. Only then are pattern 8 and dead set,
    /// and RNG and the hurt check both respect them.
    /// </summary>
    protected override void EnemyDeath() {
        if (hp <= 0f && !dead) {
            hp = 0f;

            invincible = true;
            if (WarningFxInstance != null) {
                Destroy(WarningFxInstance.gameObject);
            }
            if (attack_obj_instance != null) {
                Destroy(attack_obj_instance.gameObject);
            }
            if (HealthBarInstance != null) {
                Destroy(HealthBarInstance.gameObject);
            }
            soundInstance = Instantiate(soundPrefab);
            soundInstance.transform.position = transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX);

            MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
            MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong();

            CameraScript.shakeScreen(410f, 25f);

            deathFX.transform.gameObject.SetActive(true);
            // With parent null, the effect no longer follows the boss and is not destroyed along
            // with it.
            deathFX.transform.parent = null;
            Jellyfish.DestroyAllAttackInstances();
            Jellyfish.active = false;
            Jellyfish.step = 0f;
            BossHPBarScr.BossEnemyComponent = null;
            BossHPBarScr.active = false;
            ResetChecks();
            pattern = 8;
            dead = true;
        }
    }

    protected override void Update() {
        base.Update();
    }

    /// <summary>
    /// Runs each physics tick unless the game is globally paused. The order matters: phase check,
    /// then stun cap, then hurt handling, then dispatch. This way a phase change or hit on this
    /// tick already routes to its new pattern.
    /// </summary>
    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (!MainScr.isGlobalPaused()) {

            // Fires once, when hp drops below 25 percent of max_hp rounded up; with max_hp 1000
            // that is hp under 250. It pauses combat briefly and cancels any attack in progress.
            // It plays Fall, rewinds step to -180 and, through RNG, switches to pattern 6.
            if (!phase2Threshold && hp < Mathf.Ceil((max_hp*25f/100f)) )
            {
                MainScr.sys_combatpaused = 20f;
                CameraScript.shakeScreen(30f, 10f);
                MainScr.audioHandler.PlayOneShot(source, pooler, SFX[0], AudioHandler.AudioType.SFX);
                if (WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }
                if (attack_obj_instance != null)
                {
                    Destroy(attack_obj_instance.gameObject);
                }
                attacking = false;
                anim.Play("Fall", -1, 0f);
                step = -180f;
                ResetChecks();
                stun = 0f;
                phase2Threshold = true;
                RNG();
            }

            // While the Healing flag is on, the stun cap is 10 instead of 130.
            if (anim.GetBool("Healing"))
            {
                max_stun = 10f;
            }
            else
            {
                max_stun = 130f;
            }

            // On every tick that hurt is set while alive: any heal is cancelled by stopping its
            // particles and clearing the flag, the one-shot flags reset, and pattern 5 is chosen.
            // Pending warning and attack objects are destroyed.
            if (hurt && !dead)
            {
                if (anim.GetBool("Healing"))
                {
                    for (int i = 0; i < HealFx.Length; i++) {
                        HealFx[i].Stop();
                    }
                    anim.SetBool("Healing", false);
                }
                step2 = 0f;
                ResetChecks();
                pattern = 5;
                if (WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }
                if (attack_obj_instance != null)
                {
                    Destroy(attack_obj_instance.gameObject);
                }
            }

            // Pattern values outside 0 to 8 run nothing.
            if (pattern == 0)
            {
                Pattern00();
            }
            else if (pattern == 1)
            {
                Pattern01();
            }
            else if (pattern == 2)
            {
                Pattern02();
            }
            else if (pattern == 3)
            {
                Pattern03();
            }
            else if (pattern == 4)
            {
                Pattern04();
            }
            else if (pattern == 5)
            {
                Pattern05();
            }
            else if (pattern == 6)
            {
                Pattern06();
            }
            else if (pattern == 7)
            {
                Pattern07();
            }
            else if (pattern == 8)
            {
                Pattern08();
            }
        }
    }
}
