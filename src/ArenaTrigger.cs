/*
 * Runs a locked combat arena: on the player's first entry it closes the doors, switches the music
 * and brings up to three enemy waves into the fight, on timelines counted in sixtieths of a
 * second. Wave 1 can alert enemies already in the scene. Otherwise, like waves 2 and 3, it shows
 * spawn effects and then activates hidden enemies, optionally with scaled stats. DeadCount,
 * checked against the cumulative enemy array sizes, or a set MomoEvent flag drives the wave
 * changes and the unlock. The unlock restores the music, opens the doors, may set a flag and
 * disables the component.
 */
using UnityEngine;

public class ArenaTrigger : MonoBehaviour
{
    [Header("------------------------------")]
    public GameObject[] Doors;
    [Header("------------------------------")]
    public GameObject[] EnemiesToAlert;
    public GameObject[] EnemiesToAlert2;
    public GameObject[] EnemiesToAlert3;
    public GameObject SpawnFX;
    public GameObject[] SpawnInstance;
    private CommonEnemy[] Enemies;
    /// <summary>
    /// Not changed here; the wave and unlock checks compare it against running totals of the three
    /// enemy array lengths.
    /// </summary>
    public int DeadCount;
    public bool deactivateByFlag = true;
    public bool lockCamera = true;
    public bool deactivateByKillingAll = false;
    /// <summary>
    /// Index into GameData.current.MomoEvent. When deactivateByFlag is set, a value of 1 there
    /// destroys the arena on Awake and unlocks it during play.
    /// </summary>
    public int deactivateFlag;
    public bool triggerFlagOnUnlock = false;
    /// <summary>
    /// MomoEvent index that is set to 1 on unlock when triggerFlagOnUnlock is true.
    /// </summary>
    public int triggerFlag;
    public bool SpawnOnFirstWave = false;
    /// <summary>
    /// Skips the entry cutscene and runs wave 1's door, music and alert steps at the moment of
    /// entry.
    /// </summary>
    public bool InstantTrigger = false;
    private bool active;
    public int wave = 1;
    /// <summary>
    /// Wait before the unlock completes, in sixtieths of a second counted by unlockTimerStep.
    /// </summary>
    public float unlockTimer;
    private float unlockTimerStep;
    [Header("------------------------------")]
    [Header("Combat multipliers (ignore in doubt)")]
    public bool useCombatMultipliers = false;
    public float hp_multiplier = 1f;
    public float defense_multiplier = 1f;
    public float stun_multiplier = 1f;
    public float money_multiplier = 1f;
    public int attack_multiplier = 1;
    [Header("Misc. (ignore in doubt)")]
    public GameObject BlueAuraPrefab;
    private GameObject AuraInstance;
    [Header("------------------------------")]
    public int musicTrack;
    public int previousMusicTrack;
    public bool ChangeMusicAfterBattle = false;
    public int AfterBattleMusicTrack;
    /// <summary>
    /// Once-only gates for the timed steps of the current wave. Indices 0 to 3 are used, so the
    /// array needs at least four entries, and all of them are cleared when a wave advances.
    /// </summary>
    public bool[] checks;
    /// <summary>
    /// Time since entry in sixtieths of a second; it is reset to zero at each wave change.
    /// </summary>
    private float step;
    private float step2;
    private bool step2Check;
    private bool unlockCheck;
    private MusicController MJ;

    void Awake()
    {
        // An arena whose flag is already 1 is removed before it can run.
        if (GameData.current.MomoEvent[deactivateFlag] == 1 && deactivateByFlag)
        { Destroy(this.gameObject); }


        MJ = MainScr.MusicControllerObj.GetComponent<MusicController>();
    }

    public void OnTriggerEnter(Collider other)
    {
        // active makes this fire only for the first player entry.
        if (other.GetComponent<PlayerScr>() && !active)
        {
            if (lockCamera)
            {
                MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
            }
            // The normal path starts a cutscene (music fade, sys_cutscene 1, player's velocities
            // cleared), and FixedUpdate ends it at step 180.
            if (!InstantTrigger)
            {
                MJ.fadeOut = true;
                MainScr.sys_cutscene = 1;
                MainScr.PlayerObj.GetComponent<Platformer3D>().ClearVelocities(true);
            }
            else
            {
                FirstWaveInstantTrigger();
            }
            active = true;
        }
    }

    /// <summary>
    /// Setting checks[0], and checks[2] for placed enemies, is what makes FixedUpdate skip those
    /// steps. With SpawnOnFirstWave, checks[2] stays false, and the music change at step 180 is
    /// skipped by its InstantTrigger test instead.
    /// </summary>
    public void FirstWaveInstantTrigger()
    {
        CameraScript.shakeScreen(20f, 10f, 0, 30f);
        Controller.setRumble(0.5f, 0.5f, 0.1f, 0);
        for (int i = 0; i < Doors.Length; i++)
        {
            if (Doors[i] != null)
            {
                Doors[i].transform.gameObject.SetActive(true);
            }
        }
        checks[0] = true;
        // Recorded so Unlock can return to the track that was playing before the fight.
        previousMusicTrack = MJ.currentBGM;
        if (musicTrack != previousMusicTrack)
        {
            MJ.PlaySong(musicTrack, true, true);
        }

        if (!SpawnOnFirstWave)
        {
            for (int i = 0; i < EnemiesToAlert.Length; i++)
            {
                if (EnemiesToAlert[i] != null)
                {
                    CommonEnemy ceObj = EnemiesToAlert[i].GetComponent<CommonEnemy>();
                    ceObj.FacePlayer();
                    ceObj.alert = true;
                    ceObj.invincible = false;
                    ceObj.peaceful = false;
                    ceObj.ArenaRef = this.GetComponent<ArenaTrigger>();
                }
            }
            checks[2] = true;
        }
        MainScr.sys_cutscene = 0;
    }

    void FixedUpdate()
    {
        // With InstantTrigger, wave 1's doors, music and alerts already happened on entry, so only
        // its spawn events and waves 2 and 3 still run on step.
        if (active)
        {
            // Each second of game time adds 60, so the thresholds 30, 180 and 390 fall about 0.5,
            // 3 and 6.5 seconds after entry.
            step += 60f * Time.deltaTime;
        }

        if (wave == 1)
        {
            // Door objects are activated to shut the arena, and null slots are skipped.
            if (step > 30f && !checks[0])
            {
                CameraScript.shakeScreen(20f, 10f, 0, 30f);
                Controller.setRumble(0.5f, 0.5f, 0.1f, 0);
                for (int i = 0; i < Doors.Length; i++)
                {
                    if (Doors[i] != null)
                    {
                        Doors[i].transform.gameObject.SetActive(true);
                    }
                }
                checks[0] = true;
            }
            // At step 180 the music changes and the cutscene ends, whichever way the wave starts.
            if (step > 180f && !checks[2])
            {
                if (!InstantTrigger)
                {
                    previousMusicTrack = MJ.currentBGM;
                    if (musicTrack != previousMusicTrack)
                    {
                        MJ.PlaySong(musicTrack, true, true);
                    }
                }

                if (!SpawnOnFirstWave)
                {
                    for (int i = 0; i < EnemiesToAlert.Length; i++)
                    {
                        if (EnemiesToAlert[i] != null)
                        {
                            CommonEnemy ceObj = EnemiesToAlert[i].GetComponent<CommonEnemy>();
                            ceObj.FacePlayer();
                            ceObj.alert = true;
                            ceObj.invincible = false;
                            ceObj.peaceful = false;
                            ceObj.ArenaRef = this.GetComponent<ArenaTrigger>();
                        }
                    }
                    MainScr.sys_cutscene = 0;
                }
                else
                {
                    // Spawned enemies are only marked with effects here. SpawnInstance must be at
                    // least as long as EnemiesToAlert, and every entry must be set because none is
                    // null-checked.
                    for (int i = 0; i < EnemiesToAlert.Length; i++)
                    {
                        SpawnInstance[i] = Instantiate(SpawnFX);
                        SpawnInstance[i].transform.position = EnemiesToAlert[i].transform.position;
                    }
                    MainScr.sys_cutscene = 0;
                }
                checks[2] = true;
            }
            // Hidden first-wave enemies appear 210 ticks after their spawn effects.
            if (step > 390f && !checks[3] && SpawnOnFirstWave)
            {
                for (int i = 0; i < EnemiesToAlert.Length; i++)
                {
                    EnemiesToAlert[i].transform.gameObject.SetActive(true);
                    CommonEnemy ceObj = EnemiesToAlert[i].GetComponent<CommonEnemy>();
                    ceObj.FacePlayer();
                    ceObj.alert = true;
                    ceObj.invincible = false;
                    ceObj.peaceful = false;
                    ceObj.ArenaRef = this.GetComponent<ArenaTrigger>();

                    // Multipliers compound on the enemy's current values, and hp is refilled to
                    // the new maximum; for example, max_hp 100 with hp_multiplier 1.5 gives 150
                    // hp.
                    if (useCombatMultipliers)
                    {
                        ceObj.max_hp = ceObj.max_hp * hp_multiplier;
                        ceObj.hp = ceObj.max_hp;
                        ceObj.money = ceObj.money *  money_multiplier;
                        ceObj.max_stun = ceObj.max_stun * stun_multiplier;
                        ceObj.PhysDefense = ceObj.PhysDefense * defense_multiplier;
                        ceObj.MagDefense = ceObj.MagDefense * defense_multiplier;
                        ceObj.attack_multiplier = ceObj.attack_multiplier * attack_multiplier;

                        // The aura is placed at the enemy's EffectOffset and parented to the enemy
                        // so it follows it; AuraInstance keeps only the latest one.
                        if (BlueAuraPrefab != null)
                        {
                            AuraInstance = Instantiate(BlueAuraPrefab);
                            AuraInstance.transform.position = EnemiesToAlert[i].transform.position + ceObj.EffectOffset;
                            AuraInstance.transform.SetParent(EnemiesToAlert[i].transform);
                        }
                    }
                }
                checks[3] = true;
            }
        }
        else if (wave == 2)
        {
            // Waves 2 and 3 reuse checks[1] for the spawn effects at step 30 and checks[2] for
            // activation at step 240. Both are fresh because the wave change cleared them.
            if (step > 30f && !checks[1])
            {
                for (int i = 0; i < EnemiesToAlert2.Length; i++)
                {
                    SpawnInstance[i] = Instantiate(SpawnFX);
                    SpawnInstance[i].transform.position = EnemiesToAlert2[i].transform.position;
                }
                checks[1] = true;
            }
            if (step > 240f && !checks[2])
            {
                for (int i = 0; i < EnemiesToAlert2.Length; i++)
                {
                    EnemiesToAlert2[i].transform.gameObject.SetActive(true);
                    CommonEnemy ceObj = EnemiesToAlert2[i].GetComponent<CommonEnemy>();
                    ceObj.FacePlayer();
                    ceObj.alert = true;
                    ceObj.invincible = false;
                    ceObj.peaceful = false;
                    ceObj.ArenaRef = this.GetComponent<ArenaTrigger>();

                    if (useCombatMultipliers)
                    {
                        ceObj.max_hp = ceObj.max_hp * hp_multiplier;
                        ceObj.hp = ceObj.max_hp;
                        ceObj.money = ceObj.money * money_multiplier;
                        ceObj.max_stun = ceObj.max_stun * stun_multiplier;
                        ceObj.PhysDefense = ceObj.PhysDefense * defense_multiplier;
                        ceObj.MagDefense = ceObj.MagDefense * defense_multiplier;
                        ceObj.attack_multiplier = ceObj.attack_multiplier * attack_multiplier;

                        if (BlueAuraPrefab != null)
                        {
                            AuraInstance = Instantiate(BlueAuraPrefab);
                            AuraInstance.transform.position = EnemiesToAlert2[i].transform.position + ceObj.EffectOffset;
                            AuraInstance.transform.SetParent(EnemiesToAlert2[i].transform);
                        }
                    }
                }
                checks[2] = true;
            }
        }
        else if (wave == 3)
        {
            // Same timeline as wave 2, using EnemiesToAlert3 and the same SpawnInstance slots.
            if (step > 30f && !checks[1])
            {
                for (int i = 0; i < EnemiesToAlert3.Length; i++)
                {
                    SpawnInstance[i] = Instantiate(SpawnFX);
                    SpawnInstance[i].transform.position = EnemiesToAlert3[i].transform.position;
                }
                checks[1] = true;
            }
            if (step > 240f && !checks[2])
            {
                for (int i = 0; i < EnemiesToAlert3.Length; i++)
                {
                    EnemiesToAlert3[i].transform.gameObject.SetActive(true);
                    CommonEnemy ceObj = EnemiesToAlert3[i].GetComponent<CommonEnemy>();
                    ceObj.FacePlayer();
                    ceObj.alert = true;
                    ceObj.invincible = false;
                    ceObj.peaceful = false;
                    ceObj.ArenaRef = this.GetComponent<ArenaTrigger>();

                    if (useCombatMultipliers)
                    {
                        ceObj.max_hp = ceObj.max_hp * hp_multiplier;
                        ceObj.hp = ceObj.max_hp;
                        ceObj.money = ceObj.money * money_multiplier;
                        ceObj.max_stun = ceObj.max_stun * stun_multiplier;
                        ceObj.PhysDefense = ceObj.PhysDefense * defense_multiplier;
                        ceObj.MagDefense = ceObj.MagDefense * defense_multiplier;
                        ceObj.attack_multiplier = ceObj.attack_multiplier * attack_multiplier;

                        if (BlueAuraPrefab != null)
                        {
                            AuraInstance = Instantiate(BlueAuraPrefab);
                            AuraInstance.transform.position = EnemiesToAlert3[i].transform.position + ceObj.EffectOffset;
                            AuraInstance.transform.SetParent(EnemiesToAlert3[i].transform);
                        }
                    }
                }
                checks[2] = true;
            }
        }

        // step still advances while the game is paused, but the unlock and wave changes wait until
        // it is unpaused.
        if (!MainScr.isGlobalPaused())
        {
            // The flag is checked every tick, so Unlock keeps being called each tick until its
            // timer finishes.
            if (GameData.current.MomoEvent[deactivateFlag] == 1 && deactivateByFlag)
            {
                Unlock();
            }

            if (deactivateByKillingAll)
            {
                // Counts across all waves; for example, wave sizes 3, 2 and 0 unlock at DeadCount
                // 5.
                if (this.DeadCount == EnemiesToAlert.Length + EnemiesToAlert2.Length + EnemiesToAlert3.Length)
                {
                    Unlock();
                }
                // Wave 2 starts when every wave 1 enemy is dead and a second wave exists. Clearing
                // step and checks restarts the timeline for that wave.
                if (this.DeadCount == EnemiesToAlert.Length && EnemiesToAlert2.Length > 0 && wave == 1)
                {
                    step = 0f;
                    for (int i = 0; i < checks.Length; i++)
                    {
                        checks[i] = false;
                    }
                    print("wave 2!");
                    wave = 2;
                }
                // Same for wave 3, at the cumulative count of waves 1 and 2, for example 3 + 2 =
                // 5.
                if (this.DeadCount == EnemiesToAlert.Length + EnemiesToAlert2.Length && EnemiesToAlert3.Length > 0 && wave == 2)
                {
                    step = 0f;
                    for (int i = 0; i < checks.Length; i++)
                    {
                        checks[i] = false;
                    }
                    print("wave 3!");
                    wave = 3;
                }
            }
        }

    }


    /// <summary>
    /// Called every tick while an unlock condition holds. The first call fades the music, and later
    /// calls add to unlockTimerStep. Once it passes unlockTimer, the rest runs once, because the
    /// component is then disabled.
    /// </summary>
    private void Unlock()
    {
        if (!unlockCheck)
        {
            MJ.fadeOut = true;
            unlockCheck = true;
        }

        unlockTimerStep += 60f * Time.deltaTime;
        if (unlockTimerStep > unlockTimer)
        {
            // Plays the recorded pre-fight track when it differs from the arena track; if -1 was
            // recorded, the music is faded out.
            if (!ChangeMusicAfterBattle)
            {
                if (previousMusicTrack != -1 && musicTrack != previousMusicTrack)
                {
                    MJ.PlaySongExt(previousMusicTrack, true, true);
                }
                else if (previousMusicTrack == -1)
                {
                    MJ.fadeOut = true;
                }
            }
            else
            {
                // AfterBattleMusicTrack replaces the pre-fight track, and -1 means fade out
                // instead.
                if (AfterBattleMusicTrack != -1)
                {
                    MJ.PlaySong(AfterBattleMusicTrack, true, true);
                }
                else if (AfterBattleMusicTrack == -1)
                {
                    MJ.fadeOut = true;
                }
            }

            if (lockCamera)
            {
                MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
            }
            CameraScript.shakeScreen(20f, 10f, 0, 30f);
            Controller.setRumble(0.5f, 0.5f, 0.1f, 0);
            if (triggerFlagOnUnlock)
            {
                GameData.current.MomoEvent[triggerFlag] = 1;
            }
            
            for (int i = 0; i < Doors.Length; i++)
            {
                if (Doors[i] != null)
                {
                    Doors[i].transform.gameObject.SetActive(false);
                }
            }
            // Disabling stops FixedUpdate, so the unlock steps above do not repeat.
            this.enabled = false;
        }
    }
}
