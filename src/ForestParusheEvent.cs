/*
 * Runs a one-time trigger event. Flag 274 removes it on load; otherwise the first Platformer3D
 * contact shakes the screen, plays sfx, sets that flag directly and disables the collider.
 */
using UnityEngine;

public class ForestParusheEvent : MonoBehaviour
{
    public AudioClip sfx;
    private AudioSource source;
    private bool touched;
    private BoxCollider bc;

    void Start()
    {
        if (this.gameObject.layer != 2)
        {
            gameObject.layer = 2;
        }
        bc = GetComponent<BoxCollider>();
        if (GameData.current.MomoEvent[274] == 1)
        {
            Destroy(transform.gameObject);
        }
        source = GetComponent<AudioSource>();
    }
    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Platformer3D>() && !touched)
        {
            CameraScript.shakeScreen(90, 28.5f, 0, 30);
            MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
            // Written straight into MomoEvent, so Start destroys this trigger whenever the flag is
            // read back as 1.
            GameData.current.MomoEvent[274] = 1;
            bc.enabled = false;
            touched = true;
        }
    }
}
