using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Background music player on source[0]: fades are driven by the volume field, and the final volume
/// is scaled by the global BGM and master settings.
/// </summary>
public class MusicController : MonoBehaviour {
    public AudioSource[] source;
    [Header ("--------------")]
    public int currentBGM = -1;
    public int timer;
    public bool fadeIn;
    public bool fadeOut;
    private float fadeInSpeed = 0.05f;
    private float fadeOutSpeed = 0.01f;
    private int leftBGM = -1;
    private int leftTimer;
    public float volume;
    public AudioClip[] bgm;

    void Awake ()
    {
        // This overwrites element 0, so the array must already have at least one slot.
        source [0] = GetComponent<AudioSource> ();
    }
    
    public void PlaySong (int bgmIndex, bool fade = true, bool looping = true)
    {
        // Set the fadeInSpeed and fadeOutSpeed to the default value
        fadeInSpeed = 0.05f;
        fadeOutSpeed = 0.01f;
        
        volume = 0; // Set volume to 0
        fadeOut = false; // Set fadeOut to false
        source [0].pitch = 1; // Set the source pitch to 1
        source [0].Stop (); // Stop the audio source
        source [0].volume = 0; // Set the source volume to 0
        source [0].clip = bgm [bgmIndex]; // Set the audio source clip to the bgm with corresponding bgmIndex
        leftBGM = currentBGM; // Keep the song being left and its position for PlaySongExt
        leftTimer = timer;
        currentBGM = bgmIndex; // Set the currentBGM to corresponding bgmIndex
        source [0].Play (); // Start playing the audio source
        source [0].timeSamples = 0; // Set the source time to 0
        
        // Set if the song will loop or not
        if (looping) {
            source [0].loop = true;
        } else {
            source [0].loop = false;
        }

        // Trigger fadeIn if fade is true
        if (fade) {
            fadeIn = true;
        }
    }

    /// <summary>
    /// Same as PlaySong, but it resumes from timer, the sample position last saved in FixedUpdate;
    /// returning to the song that PlaySong left continues where that song was.
    /// </summary>
    public void PlaySongExt (int bgmIndex, bool fade, bool looping)
    {
        // Set the fadeInSpeed and fadeOutSpeed to the default value
        fadeInSpeed = 0.05f;
        fadeOutSpeed = 0.01f;
        
        volume = 0; // Set volume to 0
        fadeOut = false; // Set fadeOut to false
        source [0].pitch = 1; // Set the source pitch to 1
        source [0].Stop (); // Stop the audio source
        source [0].volume = 0; // Set the source volume to 0
        source [0].clip = bgm[bgmIndex]; // Set the audio source clip to the bgm with corresponding bgmIndex
        currentBGM = bgmIndex; // Set the currentBGM to corresponding bgmIndex
        source [0].Play (); // Start playing the audio source
        // Set after Play, because Stop resets the position; timer is a sample count and only fits
        // a clip of the same sample rate.
        source [0].timeSamples = bgmIndex == leftBGM ? leftTimer : timer; // Set the source time to the saved playback position
        
        // Set if the song will loop or not
        if (looping) {
            source [0].loop = true;
        } else {
            source [0].loop = false;
        }
        
        // Trigger fadeIn if fade is true
        if (fade) {
            fadeIn = true;
        }
    }

    public void StopSong (bool resetBgmIndex = false)
    {
        source [0].Stop (); // Stop the audio source

        // Set the currentBGM to -1 (meaning no BGM is playing)
        if (resetBgmIndex) {
            currentBGM = -1;
        }
    }

    public void PauseSong ()
    {
        source [0].Pause (); // Pause the audio source
    }

    public void ResumeSong ()
    {
        source [0].UnPause (); // Unpause the audio source
    }
    void FixedUpdate ()
    {
        // Save the current time of the audio source
        timer = source [0].timeSamples;

        // Gradually increase the volume to 1 if fadeIn is true
        if (fadeIn && !fadeOut) {
            // Fade-out has priority; while fadeOut is set the fade-in is held.
            if (volume < 1) {
                // At 0.05 per 60th of a second a full fade-in takes about 20 steps; a fade-out at
                // 0.01 takes about 100.
                volume = Mathf.MoveTowards (volume, 1, fadeInSpeed * Time.deltaTime * 60);
            }
        }
        
        // Gradually reduce the volume to 0 if fadeOut is true
        if (fadeOut) {
            if (volume > 0) {
                volume = Mathf.MoveTowards (volume, 0, fadeOutSpeed * Time.deltaTime * 60);
            }
        }

        // Set the audiosource volume to the corresponding volume
        source [0].volume = AudioHandler.GetLoudness (volume * MainScr.bgmVolume * MainScr.masterVolume);
    }
}
