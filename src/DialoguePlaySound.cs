/*
 * Plays one sound effect through a given audio source as a queued dialogue step, then at once
 * tells the manager to continue with the next step.
 */
using UnityEngine;

//PLAY SOUND================================================================
public class DialoguePlaySound : DialogueAction
{
    private AudioSource source;
    private AudioClip sfx;

    public DialoguePlaySound(AudioSource s, AudioClip sf)
    {
        this.source = s;
        this.sfx = sf;
    }

    public override void start() {
        MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 0);
        manager.next();
    }
}
