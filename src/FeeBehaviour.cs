/*
 * Spawns a helper that plays a sound on arrival and drifts away from its spawn point. It keeps its
 * sprite turned toward the player, drops gameplayFX at the player after about two seconds, and
 * hides itself with despawn particles at about four seconds. All timing comes from step, which
 * counts 60 per second of delta time.
 */
using UnityEngine;

public class FeeBehaviour : MonoBehaviour
{
    public GameObject gameplayFX;
    public bool deedDone;
    public bool despawned;


    public SpriteRenderer sprite;
    public GameObject spawnFx;

    public ParticleSystem despawnFX;
    public GameObject light;
    private float step;

    public AudioClip sfx;
    private AudioSource source;

    private float direction;
    private Vector3 initPos;
    Platformer3D p3d;

    void Start()
    {
        source = GetComponent<AudioSource>();
        MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);

        initPos = transform.position;
        spawnFx.transform.gameObject.SetActive(true);

        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        // Negated facing, so the target x in FixedUpdate, initPos.x - 4*direction, becomes
        // initPos.x + 4*facing.x; with facing.x = 1 the helper drifts 4 units right and 1 up.
        direction = p3d.facingDirection.x * -1;

        if ((p3d.transform.position.x > transform.position.x))
        {
            sprite.flipX = true;
        }
        else
        {
            sprite.flipX = false;
        }
    }

    void FixedUpdate()
    {
        if ((p3d.transform.position.x > transform.position.x))
        {
            sprite.flipX = true;
        }
        else
        {
            sprite.flipX = false;
        }

        step += (60.0f * Time.deltaTime);

        if (step > 0) // move out
        {
            Vector3 v = new Vector3((initPos.x - (4.0f * direction)), initPos.y + 1f, initPos.z);
            // The blend factor is 0.6*deltaTime per tick (0.012 at a 0.02 s step), so the helper
            // eases in and slows as it nears the target.
            transform.position = Vector3.Lerp(transform.position, v, 36 * (1.0f / 60.0f) * Time.deltaTime);
        }

        if (step > 120 && !deedDone)
        {
            gameplayFX.transform.gameObject.SetActive(true);
            gameplayFX.transform.position = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y, -100);
            // Placed at the player's x and y with z -100, then detached so it no longer follows
            // this object.
            gameplayFX.transform.parent = null;
            deedDone = true;

        }

        if (step > 240 && !despawned)
        {
            MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);

            light.transform.gameObject.SetActive(false);
            sprite.enabled = false;
            despawnFX.Play();

            despawned = true;
        }
    }

}
