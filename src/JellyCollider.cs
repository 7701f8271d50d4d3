/*
 * Gives the object a squash-and-stretch bounce with a sound when Activate is called, then ignores
 * further calls until a short cooldown counted in FixedUpdate runs out.
 */
using UnityEngine;

public class JellyCollider : MonoBehaviour
{
    private void Awake()
    {
        this.source = base.GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        if (this.touched)
        {
            // With dT at 1/60, step gains 1 per fixed update and passes 10 on the eleventh, which
            // re-enables Activate.
            this.step += 60f * DeltaTimeGetter.dT;
            if (this.step > 10f)
            {
                this.touched = false;
                this.step = 0f;
            }
        }
    }

    public void Activate()
    {
        // touched is cleared only by FixedUpdate, so calls made during the cooldown do nothing.
        if (!this.touched)
        {
            MainScr.audioHandler.PlayOneShot(this.source, this.soundClip, AudioHandler.AudioType.SFX, false, true, 0f);
            new Tween("elastic", 0.8f, 0f, 30, -5f, 3f, delegate (float v, float t)
            {
                // Width grows by v while height shrinks by the same v, and depth is kept.
                base.transform.localScale = new Vector3(1f + v, 1f - v, base.transform.localScale.z);
            }, delegate ()
            {
            });
            this.touched = true;
        }
    }

    private AudioSource source;

    public AudioClip soundClip;

    public float bounceForce = 20f;

    private float step;

    private bool touched;

    private static OnComplete eo;
}
