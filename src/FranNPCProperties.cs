/*
 * Controls Fran both as an NPC and as a short assist attack for the player. Start registers the
 * object as MainScr.NPCFranObj, records its start position, resets its effects and deactivates it.
 * SpawnFranAssist places Fran behind the player and restarts franStep. FixedUpdate advances
 * franStep at 60 per second while not globally paused, and at fixed thresholds it fires one
 * projectile, plays the exit effects and then calls DespawnFranAssist, which resets the state and
 * deactivates the object. The check flags make each threshold fire once per assist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FranNPCProperties : BaseNPCProperties
{
    public GameObject CrossObj;

    // Assist Attack
    private GameObject AssistAttackInstance;
    public GameObject AssistAttackPrefab;
    public bool assist;

    public bool sealCut;

    public GameObject BossObj;

    public float franStep;

    public ParticleSystem SealerFx;
    public ParticleSystem SealedFx;
    public ParticleSystem ShunpoFx;

    public Vector3 ShunpoPos;

    private Animator anim;

    private bool check1;
    private bool check2;
    private bool check3;
    private bool check4;

    AudioSource source;
    public AudioClip[] sfx;

    protected override void Start()
    {
        base.Start();

        _transform = transform;

        MainScr.NPCFranObj = transform.gameObject;

        initPos = transform.position;

        anim = GetComponent<Animator>();

        source = GetComponent<AudioSource>();

        ResetFranParticles();

        transform.gameObject.SetActive(false);
    }

    void PlaySound(int sfxID)
    {
        MainScr.audioHandler.PlayOneShot(source, sfx[sfxID], AudioHandler.AudioType.SFX);
    }

    public void ResetChecks()
    {
        check1 = false;
        check2 = false;
        check3 = false;
        check4 = false;
    }

    public void SpawnCross()
    {
        CrossObj.transform.gameObject.SetActive(true);
    }

    public void DeSpawnCross()
    {
        CrossObj.transform.gameObject.SetActive(false);
    }

    public void DespawnFranAssist()
    {
        assist = false;
        LockedPos = false;
        franStep = 0;

        ResetChecks();

        transform.position = initPos;
        MainScr.NPCFranObj.transform.gameObject.SetActive(false);
    }

    public void SpawnFranAssist()
    {
        franStep = 0;
        ResetChecks();

        LockedPos = true;
        assist = true;
        // Fran appears 1 unit behind the player, opposite the facing direction, and 2 units up.
        // This method does not activate the object, and FixedUpdate only runs while the object is
        // active.
        transform.position = new Vector3(MainScr.PlayerObj.transform.position.x - (1 * p3d.facingDirection.x), MainScr.PlayerObj.transform.position.y + 2, -112);

        // Play sfx
        MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);
        ShunpoFx.Play();
        anim.Play("FranAssist", -1, 0.0f);
        // Facing is copied once at spawn, so the projectile keeps this direction even if the
        // player turns afterwards.
        facingDirection = p3d.facingDirection;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (assist)
        {
            if (MainScr.isGlobalPaused())
            {
                anim.speed = 0;
            }

            if (!MainScr.isGlobalPaused())
            {
                franStep += 60f * Time.deltaTime;
                anim.speed = 1;
            }

            if (franStep > 43 && !check2)
            {
                // This local initPos shadows the inherited field. Example: at (10, 5) with facing
                // x = 1, the projectile starts at (12, 5.25) with finalPos (30, -9).
                Vector3 initPos = new Vector3(transform.position.x + (2 * facingDirection.x), transform.position.y + 0.25f, -100);
                Vector3 finalPos = new Vector3(transform.position.x + (20 * facingDirection.x), transform.position.y - 14f, -100);

                GameObject go = Instantiate(AssistAttackPrefab);
                go.GetComponent<PlayerBullet>().initPos = initPos;
                go.GetComponent<PlayerBullet>().finalPos = finalPos;
                go.transform.position = initPos;

                go.GetComponent<PlayerDamage>().rangedAttack = true;
                go.GetComponent<PlayerDamage>().ApplyDamageMods();

                check2 = true;
            }

            if (franStep > 120 && !check1)
            {
                p3d.PlaySFX(19);
                ShunpoFx.Play();
                check1 = true;
            }

            // At 60 per second, 125 is reached just over two seconds after spawn.
            if (franStep > 125)
            {
                DespawnFranAssist();
            }
        }
    }

    public void ResetFranParticles()
    {
        DeSpawnCross();

        ResetChecks();

        franStep = 0f;

        sealCut = false;

        SealerFx.Stop();
        SealedFx.Stop();
    }
}
