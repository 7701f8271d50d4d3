/*
 * Keeps a fixed set of AudioSources for overlapping sounds: a base source plus poolSize - 1 child
 * objects whose sources copy its settings. Init builds them once, and Start calls it with
 * poolSize. GetAudioSource hands out an idle source when one exists. Otherwise it takes the
 * playing source furthest into its clip, preferring sources already playing the requested clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioSourcePooler : MonoBehaviour
{
    public AudioSource audioSource;
    private List<AudioSource> audioSources;
    public int poolSize = 4;
    private bool initialized;
    public bool showDebugText;

    private void Start()
    {
        Init(poolSize);
    }

    /// <summary>
    /// Runs only once; a size above 0 replaces poolSize, and the default -1 keeps it.
    /// </summary>
    public void Init(int size = -1)
    {
        if (!initialized)
        {
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }
            audioSources = new List<AudioSource>();
            audioSources.Add(audioSource);
            if (size > 0)
                poolSize = size;

            // Slot 0 is the base source, so poolSize 4 adds three children named AudioSource1 to
            // AudioSource3.
            for (int i = 1; i < poolSize; i++)
            {
                GameObject go = new GameObject("AudioSource" + i);
                go.transform.SetParent(transform, false);
                AudioSource audioSource_i = go.AddComponent<AudioSource>();
                MainScr.CopyAudioSource(audioSource, audioSource_i, true);
                audioSources.Add(audioSource_i);
            }
            initialized = true;
        }
    }

    public AudioSource GetAudioSource(AudioClip clip = null)
    {
        // Before Init, the object's own AudioSource is returned without pooling.
        if (!initialized)
        {
            Print("Uninitialized warning!");
            return GetComponent<AudioSource>();
        }

        AudioSource preferredAudioSource = null;
        string preferredType = string.Empty;
        int longestAudioSourceIndex = 0;
        int equalClipSourceIndex = -1;

        for (int i = 0; i < audioSources.Count; i++) //Choose preferred audio source
        {
            // The first idle source in list order wins immediately.
            if (!audioSources[i].isPlaying)
            {
                preferredType = "Not playing";
                equalClipSourceIndex = i;
                break;
            }
            else if (clip && audioSources[i].clip == clip)
            {
                if (equalClipSourceIndex == -1)
                {
                    equalClipSourceIndex = i;
                }
                else if (audioSources[i].time > audioSources[equalClipSourceIndex].time)
                {
                    equalClipSourceIndex = i;
                }
            }
            if (audioSources[i].time > audioSources[longestAudioSourceIndex].time)
            {
                longestAudioSourceIndex = i;
            }
        }
        // The same-clip or idle choice beats the overall longest-playing source.
        int chosenIndex = (equalClipSourceIndex >= 0) ? equalClipSourceIndex : longestAudioSourceIndex;
        preferredAudioSource = audioSources[chosenIndex];

        Print("Preferred audio source: [" + chosenIndex + "] " + preferredAudioSource.name + " (Reason: " + preferredType + ") " + (clip ? clip.name : string.Empty));
        return preferredAudioSource;
    }


    private void Print(string txt)
    {
        if (showDebugText)
        {
            Debug.Log(txt);
        }
    }
}
