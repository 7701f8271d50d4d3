/*
 * Animates the first child as a bouncing cursor. state cycles from 0 to 1 at 0.9 per second and is
 * folded into a triangle wave, then eased and scaled into a bounce value. The bounce moves the
 * child toward (-8, 12) and squashes it while below zero. An inactive cursor holds state at 0.65
 * and puts the child back to its rest pose.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCursor : MonoBehaviour
{
    private float state;
    public bool active = true;
    private float speed = 0.9f;
    private Transform childTransform;

    void Start()
    {
        if (transform.childCount > 0)
        {
            childTransform = transform.GetChild(0).transform;
        }
    }

    void Update()
    {
        if (active)
        {
            state = (state + speed * Time.deltaTime) % 1.0f;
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
                // An eased value e becomes 1.25e - 0.25. For e of 0, a bounce of -0.25 gives
                // position (2, -3) and scale (1.25, 0.8).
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

    /// <summary>
    /// Restarts the bounce cycle from its beginning.
    /// </summary>
    public void Reset()
    {
        state = 0.0f;
    }

}
