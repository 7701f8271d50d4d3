/*
 * Shows three captions one after another on a TextMesh, fading each in and out once the z key
 * starts the clock. Update only arms the sequence and turns on the particle object. FixedUpdate
 * advances step and picks a phase from the A, B and C thresholds. alpha is carried between ticks
 * and clamped to 0–1.
 */
using UnityEngine;

/// <summary>
/// In TrailerIntro, display and fade multiple texts.
/// </summary>
public class TrailerIntroText : MonoBehaviour
{
    public bool active;
    public GameObject Particles;
    public float step;
    public float alpha;
    public float AStart = 60, AEnd = 120, Transition = 180;
    public float BStart = 240, BEnd = 300, TransitionB = 360;
    public float CStart = 240, CEnd = 300, TransitionC = 360;

    // 文章要素
    public TextMesh text;

    void Start()
    {
        text = GetComponent<TextMesh>();
    }

    void Update()
    {
        if (Input.GetKeyDown("z") && !active)
        {
            Particles.transform.gameObject.SetActive(true);
            active = true;
        }
    }

    void FixedUpdate()
    {
        float fadespeed = 0.025f; ;

        // The colour is set before alpha changes below, so the visible fade trails by one physics
        // tick.
        text.color = new Vector4(0.75f, 0.75f, 0.75f, alpha);

        if (active)
        {
            // step grows by about 60 per second, so AStart 60 falls one second after z is pressed.
            step += 60 * Time.deltaTime;
        }

        // The comparisons are strict, and no branch covers the gaps such as AEnd to Transition, so
        // alpha holds there.
        if (step > AStart && step < AEnd)
        {
            text.text = "モモドラのクリエイターが届ける";
            // Each tick adds 1.5 times deltaTime; at a 0.02 s step that is 0.03, a full fade in
            // about 33 ticks.
            alpha = alpha + fadespeed * 60 * Time.deltaTime;
        }
        else if (step > Transition && step < BStart)
        {
            alpha = alpha - fadespeed * 60 * Time.deltaTime;
        }
        else if (step > BStart && step < BEnd)
        {
            text.text = "紙と剣の物語。";
            alpha = alpha + fadespeed * 60 * Time.deltaTime;
        }
        else if (step > TransitionB && step < CStart)
        {
            alpha = alpha - fadespeed * 60 * Time.deltaTime;
        }
        else if (step > CStart && step < CEnd)
        {
            // With the default values, CStart and CEnd equal BStart and BEnd, so the earlier
            // branch takes those steps first.
            text.text = "M    I    N    O    R    I    A";
            alpha = alpha + fadespeed * 60 * Time.deltaTime;
        }
        else if (step > TransitionC)
        {
            alpha = alpha - fadespeed * 60 * Time.deltaTime;
        }

        alpha = Mathf.Clamp(alpha, 0f, 1f);
    }
}
