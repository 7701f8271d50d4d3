/*
 * A one-shot trigger zone. On Awake it removes itself if the MomoEvent entry at index TollEvent is
 * already 1. Otherwise the first Platformer3D staying inside plays the clip, records the entry as
 * 1 and turns off this component and its box collider.
 */
using UnityEngine;

public class BellTollEvent : MonoBehaviour
{
    public bool triggered;

    public int TollEvent;

    public AudioClip sfx;
    private AudioSource source;

    private BoxCollider bc;

    private void Awake()
    {
        bc = GetComponent<BoxCollider>();
        if (gameObject.layer != 2)
        {
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            gameObject.layer = 2;
        }

        source = GetComponent<AudioSource>();

        if (GameData.current.MomoEvent[TollEvent] == 1)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Platformer3D>() != null && triggered == false)
        {
            MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
            GameData.current.MomoEvent[TollEvent] = 1;
            // Turning off the component, the collider and setting triggered all stop the sound
            // from playing again.
            this.enabled = false;
            bc.enabled = false;
            triggered = true;
        }
    }
}
