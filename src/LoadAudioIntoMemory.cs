using UnityEngine;

// Call this script when playing something that takes a moment to load (i.e. explosions) so the part isn't delayed when first played
public class LoadAudioIntoMemory : MonoBehaviour
{
	void Start ()
    {
        AudioSource asource = GetComponent<AudioSource>();

        // Playing once forces the clip to load, so the first real playback has no delay. Requires
        // an AudioSource on the same object.
        asource.Play();
        asource.Stop();

        asource.enabled = false;
	}
}
