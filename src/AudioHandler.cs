/*
 * Plays clips on given AudioSources with per-category volume and softens bursts of the same clip.
 * It remembers the last 16 plays (clip, source object, time, 2D position). A repeat of a clip from
 * a different GameObject, started less than delay seconds after an earlier play and within
 * distRequired units of it, is scaled down in proportion to the elapsed time. Final volume is that
 * scaling times the category and master volumes, reshaped by GetLoudness. Non-looping plays can
 * move to a source from an AudioSourcePooler when the given source is busy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AudioHandler
{
    /// <summary>
    /// Window in seconds of Time.time; a repeat after 0.05 s plays at 0.05 / 0.1, half the normal
    /// scaling.
    /// </summary>
    public float delay = 0.1f;
    public float distRequired = 9f;
    /// <summary>
    /// Recent plays, oldest first, kept at 16 entries by AddClip.
    /// </summary>
    private List<AudioData> dict;

    public enum AudioType
    {
        SFX,
        Voice,
        BGM
    }

    private class AudioData
    {
        public float time;
        public GameObject audioObject;
        public AudioSource audioSource;
        public AudioClip audioClip;
        public Vector2 position = Vector2.zero;

        public AudioData(GameObject obj, AudioSource src, AudioClip clip, float t, Vector2 loc)
        {
            audioObject = obj;
            audioSource = src;
            audioClip = clip;
            time = t;
            position = loc;
        }
    }

    public AudioHandler()
    {
        dict = new List<AudioData>();
    }

    /// <summary>
    /// Plays through the shared MainScr.audioSource with volume scaling on and no looping.
    /// </summary>
    public void Play(AudioClip clip, AudioType type = AudioType.SFX)
    {
        PlayOneShot(MainScr.audioSource, clip, type, false, true);
    }

    /// <summary>
    /// Replays the source's own assigned clip.
    /// </summary>
    public void Play(AudioSource src, AudioType type = AudioType.SFX)
    {
        PlayOneShot(src, src.clip, type, false, true);
    }

    public void PlayOneShot(
        AudioSource src,
        AudioClip clip,
        AudioType type = AudioType.SFX,
        bool loop = false,
        bool useVolumeScaling = true,
        float volumeScalingDist = 0f)
    {
        // Same as the pooled overload with no pooler, so a non-looping play always uses src
        // itself.
        PlayOneShot(src, null, clip, type, loop, useVolumeScaling, volumeScalingDist);
    }

    public void PlayOneShot(
        AudioSource src,
        AudioSourcePooler audioPooler,
        AudioClip clip,
        AudioType type = AudioType.SFX,
        bool loop = false,
        bool useVolumeScaling = true,
        float volumeScalingDist = 0f)
    {
        // A null clip or source does nothing, and any exception inside is caught and logged rather
        // than thrown.
        if (clip != null && src != null)
        {
            try
            {
                //Clip volume scaling
                float volumeScaling = 1f;
                if (useVolumeScaling)
                {
                    // Looks up the closest earlier play of this clip. Distances here use x and y
                    // only, because the positions are held as Vector2.
                    int clipIndex = GetNearestClipIndex(clip, src.transform.position, volumeScalingDist);
                    if (clipIndex >= 0)
                    {
                        float t = Time.time - dict[clipIndex].time;
                        float d = Vector2.Distance(src.transform.position, dict[clipIndex].position);
                        // Example: the same clip 0.03 s ago, 4 units away, from another object,
                        // gives scaling 0.3; a replay from the same object never gets scaled.
                        if (t < delay && d < distRequired && src.gameObject != dict[clipIndex].audioObject)
                        {
                            volumeScaling = t / delay;
                        }
                    }
                    // Every play with scaling on is recorded, including ones from the same object,
                    // so the next repeat compares against this one.
                    AddClip(new AudioData(src.gameObject, src, clip, Time.time, src.transform.position));
                }

                //Play the clip
                float volume = 0f;
                src.loop = loop;
                // Loops always stay on src and ignore the pooler.
                if (loop)
                {
                    src.clip = clip;
                    switch (type)
                    {
                        case AudioType.SFX:
                            volume = volumeScaling * MainScr.sfxVolume * MainScr.masterVolume;
                            break;
                        case AudioType.Voice:
                            volume = volumeScaling * MainScr.voiceVolume * MainScr.masterVolume;
                            break;
                        case AudioType.BGM:
                            volume = volumeScaling * MainScr.bgmVolume * MainScr.masterVolume;
                            break;
                        default:
                            volume = volumeScaling * MainScr.masterVolume;
                            break;
                    }
                    src.volume = GetLoudness(volume);
                    src.Play();
                }
                else
                {
                    //If another audio source was required, use this volume, otherwise, keep playing same audio source
                    if (audioPooler && src.isPlaying)
                    {
                        src = audioPooler.GetAudioSource(clip);
                    }

                    //Set volume
                    if (type == AudioType.SFX)
                    {
                        volume = volumeScaling * MainScr.sfxVolume * MainScr.masterVolume;
                    }
                    else if (type == AudioType.Voice)
                    {
                        volume = volumeScaling * MainScr.voiceVolume * MainScr.masterVolume;
                    }
                    else if (type == AudioType.BGM)
                    {
                        volume = volumeScaling * MainScr.bgmVolume * MainScr.masterVolume;
                    }
                    else
                    {
                        volume = volumeScaling * MainScr.masterVolume;
                    }
                    src.volume = GetLoudness(volume);

                    src.clip = clip;
                    src.Play();

                }

            }
            catch (Exception e)
            {
                Debug.Log("AudioHandler Exception: " + e.Message);
            }
        }
    }
    //Use when setting audiosource volume for better granularity
    public static float GetLoudness(float volume)
    {
        // Clamps to 0..1 and raises the result to the power log base 4 of 10 (about 1.66), so 1
        // stays 1 and 0.5 becomes about 0.32.
        return Mathf.Pow(Mathf.Clamp01(volume), Mathf.Log(10, 4));
    }

    /// <summary>
    /// Starts from the first entry for the clip and switches to a later entry that is more recent
    /// and either closer or no farther than distThreshold. With the default of 0, that second case
    /// needs the same 2D position.
    /// </summary>
    private int GetNearestClipIndex(AudioClip clip, Vector3 pos, float distThreshold = 0f)
    {
        int index = -1;
        float deltaT = -1f;
        float deltaD = -1f;
        for (int i = 0; i < dict.Count; i++)
        {
            if (dict[i].audioClip == clip)
            {
                if (index == -1)
                {
                    index = i;
                    deltaT = Time.time - dict[i].time;
                    deltaD = Vector2.Distance(pos, dict[i].position);
                }
                else if (Time.time - dict[i].time < deltaT && Vector2.Distance(dict[i].position, pos) < deltaD)
                {
                    //Take the nearest clip in distance and time
                    index = i;
                    deltaT = Time.time - dict[i].time;
                    deltaD = Vector2.Distance(pos, dict[i].position);
                }
                else if (Time.time - dict[i].time < deltaT && Vector2.Distance(dict[i].position, pos) <= distThreshold)
                {
                    //Take the nearest time clip if it's within the given distance threshold
                    //  (inhibits volume reduction for overlapping clips in different distances)
                    index = i;
                    deltaT = Time.time - dict[i].time;
                    deltaD = Vector2.Distance(pos, dict[i].position);
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Entries are appended at the end, so index 0 is the oldest and is dropped first; one add per
    /// call keeps the list at 16.
    /// </summary>
    private void AddClip(AudioData data)
    {
        dict.Add(data);

        //Remove clip if thread size too big
        if (dict.Count > 16)
        {
            for (int i = 0; i < dict.Count - 16; i++)
            {
                dict.RemoveAt(0);
            }
        }
    }
}
