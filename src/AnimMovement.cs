/*
 * Drives horizontal motion from hand-authored position curves. Start fills a table of named key
 * lists, and StartAnimation picks one and resets the clock. Each unpaused fixed step linearly
 * interpolates the position at the current time and stores the scaled change since the previous
 * step in speed.x, which other code reads. Once the clock passes the last key, the animation ends
 * and speed becomes zero on the following step.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimMovement : MonoBehaviour
{
    /// <summary>
    /// Only x is written while a curve plays; the whole vector is zeroed when none is playing.
    /// </summary>
    public Vector3 speed;

    /// <summary>
    /// Seconds since StartAnimation, advanced after each sample.
    /// </summary>
    public float timer;

    /// <summary>
    /// Interpolated position from the previous step, so speed.x holds a per-step difference, not an
    /// absolute position.
    /// </summary>
    private float lastPosition;

    private Dictionary<string, List<AnimationKeyData>> animations = new Dictionary<string, List<AnimationKeyData>>();

    public float posScale = 0.1f;

    /// <summary>
    /// Seconds per key frame at speed 1; for example, key time 10 falls at 0.4 s.
    /// </summary>
    public float frameToS = 0.04f;

    private List<AnimationKeyData> currentAnimation;

    /// <summary>
    /// frameToS is divided by this value, so a speed of 2 halves every key time.
    /// </summary>
    private float currentAnimationSpeed = 1f;

    private void Start()
    {
        // Keys are (frame, position) pairs. Each list starts at time 0 and rises in time;
        // FixedUpdate relies on this, because some key at or before the timer must always exist.
        List<AnimationKeyData> attack1 = new List<AnimationKeyData>();
        attack1.Add(new AnimationKeyData(0f, 0f));
        attack1.Add(new AnimationKeyData(6f, 0f));
        attack1.Add(new AnimationKeyData(8f, 0.81096f));
        attack1.Add(new AnimationKeyData(10f, 3.99237f));
        attack1.Add(new AnimationKeyData(12f, 7.0379f));
        attack1.Add(new AnimationKeyData(14f, 7.65243f));
        attack1.Add(new AnimationKeyData(16f, 8.26696f));
        attack1.Add(new AnimationKeyData(18f, 8.26696f));
        animations.Add("Attack1", attack1);
        List<AnimationKeyData> attack2 = new List<AnimationKeyData>();
        attack2.Add(new AnimationKeyData(0f, 0f));
        attack2.Add(new AnimationKeyData(5f, 1.12095f));
        attack2.Add(new AnimationKeyData(9f, 4.5343f));
        attack2.Add(new AnimationKeyData(10f, 6.9106f));
        attack2.Add(new AnimationKeyData(11f, 8.046277f));
        attack2.Add(new AnimationKeyData(13f, 9.40622f));
        attack2.Add(new AnimationKeyData(20f, 9.53351f));
        attack2.Add(new AnimationKeyData(23f, 9.51321f));
        animations.Add("Attack2", attack2);
        List<AnimationKeyData> attack3 = new List<AnimationKeyData>();
        attack3.Add(new AnimationKeyData(0f, 0f));
        attack3.Add(new AnimationKeyData(3f, 0.907f));
        attack3.Add(new AnimationKeyData(9f, 5.7053f));
        attack3.Add(new AnimationKeyData(13f, 9.75487f));
        attack3.Add(new AnimationKeyData(20f, 11.09022f));
        attack3.Add(new AnimationKeyData(26f, 11.09022f));
        attack3.Add(new AnimationKeyData(33f, 13.48098f));
        animations.Add("Attack3", attack3);
        List<AnimationKeyData> attack4 = new List<AnimationKeyData>();
        attack4.Add(new AnimationKeyData(0f, 0f));
        attack4.Add(new AnimationKeyData(4f, 1.43344f));
        attack4.Add(new AnimationKeyData(7f, 2.22575f));
        attack4.Add(new AnimationKeyData(9f, 3.72391f));
        attack4.Add(new AnimationKeyData(15f, 5.07455f));
        attack4.Add(new AnimationKeyData(19f, 8.48619f));
        attack4.Add(new AnimationKeyData(23f, 11.91288f));
        attack4.Add(new AnimationKeyData(28f, 12.59187f));
        attack4.Add(new AnimationKeyData(35f, 12.6277f));
        attack4.Add(new AnimationKeyData(46f, 14.54895f));
        animations.Add("Attack4", attack4);
        List<AnimationKeyData> attack5 = new List<AnimationKeyData>();
        attack5.Add(new AnimationKeyData(0f, 0f));
        attack5.Add(new AnimationKeyData(6f, 0.81891f));
        attack5.Add(new AnimationKeyData(12f, 1.33974f));
        attack5.Add(new AnimationKeyData(15f, 5.94822f));
        attack5.Add(new AnimationKeyData(17f, 9.64907f));
        attack5.Add(new AnimationKeyData(29f, 9.64907f));
        attack5.Add(new AnimationKeyData(40f, 13.42967f));
        animations.Add("Attack5", attack5);
        List<AnimationKeyData> attack6 = new List<AnimationKeyData>();
        attack6.Add(new AnimationKeyData(0f, 0f));
        attack6.Add(new AnimationKeyData(3f, 5.11471f));
        attack6.Add(new AnimationKeyData(15f, 11.03701f));
        attack6.Add(new AnimationKeyData(17f, 15.80134f));
        attack6.Add(new AnimationKeyData(20f, 16.4011f));
        attack6.Add(new AnimationKeyData(40f, 16.4011f));
        attack6.Add(new AnimationKeyData(52f, 17.84736f));
        animations.Add("Attack6", attack6);
        List<AnimationKeyData> backFlip = new List<AnimationKeyData>();
        backFlip.Add(new AnimationKeyData(0f, 0f));
        // Negative positions make speed.x negative, moving the other way from the attack curves.
        backFlip.Add(new AnimationKeyData(2f, -1f));
        backFlip.Add(new AnimationKeyData(4f, -4f));
        backFlip.Add(new AnimationKeyData(6f, -9f));
        backFlip.Add(new AnimationKeyData(8f, -14f));
        backFlip.Add(new AnimationKeyData(10f, -15f));
        backFlip.Add(new AnimationKeyData(12f, -15f));
        backFlip.Add(new AnimationKeyData(14f, -15.8f));
        backFlip.Add(new AnimationKeyData(16f, -18f));
        backFlip.Add(new AnimationKeyData(18f, -24f));
        backFlip.Add(new AnimationKeyData(20f, -29f));
        backFlip.Add(new AnimationKeyData(22f, -29f));
        backFlip.Add(new AnimationKeyData(24f, -29f));
        backFlip.Add(new AnimationKeyData(26f, -29f));
        animations.Add("BackFlip", backFlip);
        List<AnimationKeyData> bigGuyWalk = new List<AnimationKeyData>();
        bigGuyWalk.Add(new AnimationKeyData(0f, 0f));
        bigGuyWalk.Add(new AnimationKeyData(2f, 0.16948f));
        bigGuyWalk.Add(new AnimationKeyData(4f, 0.51102f));
        bigGuyWalk.Add(new AnimationKeyData(6f, 0.7527f));
        bigGuyWalk.Add(new AnimationKeyData(8f, 0.8764f));
        bigGuyWalk.Add(new AnimationKeyData(10f, 0.98706f));
        bigGuyWalk.Add(new AnimationKeyData(12f, 1.13109f));
        bigGuyWalk.Add(new AnimationKeyData(14f, 1.28219f));
        bigGuyWalk.Add(new AnimationKeyData(16f, 1.3929f));
        bigGuyWalk.Add(new AnimationKeyData(18f, 1.4641f));
        bigGuyWalk.Add(new AnimationKeyData(20f, 1.54121f));
        bigGuyWalk.Add(new AnimationKeyData(22f, 1.62732f));
        bigGuyWalk.Add(new AnimationKeyData(24f, 1.73819f));
        bigGuyWalk.Add(new AnimationKeyData(26f, 1.90767f));
        bigGuyWalk.Add(new AnimationKeyData(28f, 2.2492101f));
        bigGuyWalk.Add(new AnimationKeyData(30f, 2.49089f));
        bigGuyWalk.Add(new AnimationKeyData(32f, 2.6145902f));
        bigGuyWalk.Add(new AnimationKeyData(34f, 2.72525f));
        bigGuyWalk.Add(new AnimationKeyData(36f, 2.86928f));
        bigGuyWalk.Add(new AnimationKeyData(38f, 3.02038f));
        bigGuyWalk.Add(new AnimationKeyData(40f, 3.1310902f));
        bigGuyWalk.Add(new AnimationKeyData(42f, 3.20229f));
        bigGuyWalk.Add(new AnimationKeyData(44f, 3.2794f));
        bigGuyWalk.Add(new AnimationKeyData(46f, 3.36551f));
        bigGuyWalk.Add(new AnimationKeyData(48f, 3.47638f));
        // StartAnimation must be called with this exact name, hyphens included.
        animations.Add("BigGuy-Walk-limited", bigGuyWalk);
    }

    private void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            if (currentAnimation == null)
            {
                speed = Vector3.zero;
            }
            else
            {
                AnimationKeyData fromKey = null;
                AnimationKeyData toKey = null;
                float frameScale = frameToS / currentAnimationSpeed;
                // Stops at the first key later than the timer; fromKey is the last key at or
                // before it.
                foreach (AnimationKeyData key in currentAnimation)
                {
                    if (key.time * frameScale > timer)
                    {
                        toKey = key;
                        break;
                    }
                    fromKey = key;
                }
                // No later key means the timer has passed the last key, so the animation ends;
                // speed is zeroed on the next step.
                if (toKey == null)
                {
                    currentAnimation = null;
                }
                else
                {
                    // Example for Attack1 at speed 1: keys (8, 0.81096) and (10, 3.99237) fall at
                    // 0.32 s and 0.40 s, so at timer 0.36 the position is halfway, about 2.40167.
                    float position = (toKey.pos - fromKey.pos) / (toKey.time * frameScale - fromKey.time * frameScale) * (timer - fromKey.time * frameScale) + fromKey.pos;
                    // A change per fixed step, not per second, scaled by posScale; the previous
                    // example with a last position of 0.81096 gives about 0.159.
                    speed.x = (position - lastPosition) * posScale;
                    lastPosition = position;
                    // The timer is advanced after sampling, so the first step samples time 0,
                    // position 0 and speed 0.
                    timer += Time.deltaTime;
                }
            }
        }
    }

    /// <summary>
    /// An unknown name leaves no curve playing, so speed stays zero; starting any curve, including
    /// the current one, restarts it from time 0.
    /// </summary>
    public void StartAnimation(string name, float animationSpeed = 1f)
    {
        timer = 0f;
        lastPosition = 0f;
        currentAnimationSpeed = animationSpeed;
        speed = Vector3.zero;
        if (animations.ContainsKey(name))
        {
            currentAnimation = animations[name];
        }
        else
        {
            currentAnimation = null;
        }
    }

    public void StopAnimation()
    {
        timer = 0f;
        lastPosition = 0f;
        speed = Vector3.zero;
        currentAnimation = null;
    }
}
