using UnityEngine;

/// <summary>
/// Cinema bars: while the static active is set, the top and bottom bars grow to barHeight, and
/// shrink back to nothing when it is cleared.
/// </summary>
public class CutsceneLetterBox : MonoBehaviour
{
    public static bool active;

    public RectTransform topBar;
    public RectTransform bottomBar;
    public float barHeight = 96f;
    /// <summary>
    /// Fraction of the full height gained per 60th of a second; 0.05 opens the bars in 20 ticks.
    /// </summary>
    public float speed = 0.05f;

    private float state;

    void FixedUpdate()
    {
        state = Mathf.MoveTowards(state, active ? 1f : 0f, speed * 60f * Time.deltaTime);
        float h = barHeight * Tween.QuadEaseOut(state, 0f, 1f, 1f);
        SetHeight(topBar, h);
        SetHeight(bottomBar, h);
    }

    static void SetHeight(RectTransform bar, float h)
    {
        if (bar == null)
            return;
        bar.sizeDelta = new Vector2(bar.sizeDelta.x, h);
    }
}
