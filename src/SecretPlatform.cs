/*
 * Reveals a hidden sprite when the player lands on this object's GhostPlatform. While the beacon
 * is equipped and the player is not silenced, hint particles are started whenever they are not
 * already playing.
 */
using UnityEngine;
using XInputDotNetPure;

public class SecretPlatform : MonoBehaviour
{
    public GameObject sprite;
    public ParticleSystem PS;
    public ParticleSystem HintPS;
    public AudioClip sfx;
    GhostPlatform ghostPlatform;
    public bool activated;
    float step;
    bool stepCheck;
    Platformer3D player;
    AudioSource source;
    Secret secret;

    // Use this for initialization
    void Start()
    {
        ghostPlatform = GetComponent<GhostPlatform>();
        source = GetComponent<AudioSource>();
        player = MainScr.PlayerObj.GetComponent<Platformer3D>();
    }

    void FixedUpdate()
    {
        if (!Platformer3D.HasStatusEffect(StatusEffectType.SILENCE) && GameData.inventory.IsEquipped("beacon") && !HintPS.isPlaying)
            HintPS.Play();

        // The player's current platform is compared with this object's GhostPlatform. Once
        // matched, activated latches and is never cleared here.
        if (player.currentPlatform == ghostPlatform && !activated)
        {
            activated = true;
        }

        if (activated)
        {
            step += 60.0f * Time.deltaTime;
            // With a 0.02 s fixed step, step reaches 1.2 on the first activated tick, so the
            // reveal fires at once. stepCheck makes it run only once.
            if (step > 1.0f && !stepCheck)
            {
                PS.Play();
                MainScr.audioHandler.PlayOneShot(source, sfx);
                Controller.setRumble(0.5f, 0.5f, 0.1f, 2);
                sprite.transform.gameObject.SetActive(true);
                stepCheck = true;
            }
        }
    }
}
