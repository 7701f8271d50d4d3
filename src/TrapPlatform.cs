/*
 * Breaks the platform a short delay after the player touches it, with rumble, particles and a
 * sound. OnTriggerStay only sets active. FixedUpdate then counts step and, once it passes 15, does
 * the whole burst in one tick and destroys the object.
 */
using UnityEngine;

/// <summary>
/// Burst when the player steps on.
/// </summary>
public class TrapPlatform : MonoBehaviour
{
    public GameObject soundPrefab;
    public GameObject soundInstance;
    public ParticleSystem[] DestructionParticle;
    bool active;
    float step;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<PlayerScr>() && !active && !MainScr.isGlobalPaused())
        {
            active = true;
        }
    }

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            // Counting stops while the game is paused; 15 at 60 per second is about a quarter
            // second of play.
            if (active) { step += 60 * Time.deltaTime; }

            if (step > 15)
            {
                Controller.setRumble(0.5f, 0.5f, 0.1f, (int)Controller.PlayerIndex.One); //振動を追加

                // The particles are unparented so they keep playing after this object is destroyed
                // below.
                for (int i = 0; i < DestructionParticle.Length; i++)
                { DestructionParticle[i].Play(); DestructionParticle[i].transform.parent = null; }
                // The sound plays from a separate spawned object placed here, so playback does not
                // depend on this object, which is destroyed next.
                soundInstance = Instantiate(soundPrefab);
                soundInstance.transform.position = transform.position; //座標の適応
                MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), source.clip, AudioHandler.AudioType.SFX, false, true); //AUDIOHANDLERのPlayOneShotを使って、安全に同時再生可能なインスタンスを作り、再生する。
                Destroy(this.gameObject); //破棄。
            }
        }
    }
}
