/*
 * Drives the same bouncing-cursor animation as MenuCursor, but advances state by the deltaTime
 * field inherited from TimeScaleIndependentUpdate instead of Time.deltaTime. The first child is
 * offset toward (-8, 12) and squashed while the bounce is negative. An inactive cursor pins state
 * at 0.65 and resets the child. Reset restarts the cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCursorTSI : TimeScaleIndependentUpdate
{
    private RectTransform rt;
    private float state;
    public bool active = true;
    private float speed = 0.9f;
    private Transform childTransform;

    void Start()
    {
        rt = GetComponent<RectTransform>();
        if (transform.childCount > 0)
        {
            childTransform = transform.GetChild(0).transform;
        }
    }

    protected override void Update()
    {
        // Runs the base class's per-frame work before its deltaTime is read below.
        base.Update();

        if (active)
        {
            // The modulo wraps the cycle: 0.99 plus 0.9 × 0.02 is 1.008, which becomes 0.008.
            state = (state + speed * deltaTime) % 1.0f;
        }
        else
        {
            state = 0.65f;
        }

        if (childTransform)
        {
            if (active)
            {
                float s = 2.0f * Mathf.Abs(0.5f - state);
                // Bounce equals 1.25 times the eased value minus 0.25, so an eased 0 squashes the
                // child to scale (1.25, 0.8).
                float bounce = Tween.QuadEaseInOut(s, 0.0f, 1.0f, 1.0f) * 1.25f - 0.25f;

                float scaleX = 1.0f;
                float scaleY = 1.0f;
                if (bounce < 0.0f)
                {
                    scaleX = 1.0f - bounce;
                    scaleY = 1.0f + bounce * 0.8f;
                }
                childTransform.localPosition = Vector2.LerpUnclamped(Vector2.zero, new Vector2(-8, 12), bounce);
                childTransform.localScale = new Vector2(scaleX, scaleY);
            }
            else
            {
                childTransform.localPosition = Vector2.zero;
                childTransform.localScale = Vector2.one;
            }
        }
    }

    public void Reset()
    {
        state = 0.0f;
    }

}
