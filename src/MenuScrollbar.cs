/*
 * Moves a scrollbar handle down its track according to a scroll value from 0 to 1. The handle
 * eases from prevPos to nextPos with a cubic ease-out over 0.125 seconds. SetPosition sets the
 * target or jumps to it, and Update recomputes the handle's anchored y every frame from deltaTime
 * inherited from TimeScaleIndependentUpdate. Size setters store the new size and call SetPosition
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScrollBar : TimeScaleIndependentUpdate
{
    private float scrollPosition;
    private float prevPos;
    private float nextPos;
    private float state;

    private CanvasGroup canvasGroup;
    private RectTransform rectTransform;

    public RectTransform scrollbar;

    private float padding = 32.0f;

    private float scrollbarWidth = 32.0f;
    private float scrollbarHeight = 128.0f;

    // Use this for initialization
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        rectTransform = GetComponent<RectTransform>();

        // Needs scrollbar assigned, because this call writes its size.
        SetScrollbarSize(scrollbarWidth, scrollbarHeight);
    }

    protected override void Update()
    {
        base.Update();
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        scrollPosition = Mathf.Lerp(prevPos, nextPos, Tween.CubicEaseOut(state, 0, 1.0f, 1.0f));

        float scrollSize = rectTransform.rect.height;

        Vector2 temp = scrollbar.anchoredPosition;
        // y = -(pos × (track height - handle height - 64)) - 32. For a track of 544, a handle of
        // 128 and pos 0.5, this gives -(0.5 × 352) - 32 = -208. Pos 0 gives -32 and pos 1 gives
        // -384.
        temp.y = scrollPosition * (scrollSize - scrollbarHeight - (padding * 2)) * -1 - padding;
        scrollbar.anchoredPosition = temp;
        state = Mathf.MoveTowards(state, 1.0f, deltaTime * 8.0f);
    }

    public void SetPosition(float pos, bool immediate = false)
    {
        // Immediate mode makes both ends equal and sets state to 1, so the lerp returns pos
        // whatever the ease returns.
        pos = Mathf.Clamp01(pos);
        if (immediate)
        {
            prevPos = pos;
            nextPos = pos;
            state = 1.0f;
            UpdatePosition();
        }
        else
        {
            // Starts from the current interpolated value, so retargeting in the middle of a move
            // does not jump.
            prevPos = scrollPosition;
            nextPos = pos;
            state = 0.0f;
        }
    }

    public void SetScrollbarSize(float width, float height)
    {
        scrollbarWidth = width;
        scrollbarHeight = height;
        scrollbar.sizeDelta = new Vector2(scrollbarWidth, scrollbarHeight);
        SetPosition(scrollPosition);
    }

    public void SetScrollbarHeight(float percent)
    {
        // Percent of the track inside the padding. For a height of 544 and 0.25, (544 - 64) × 0.25
        // = 120.
        float scrollHeight = rectTransform.rect.height - (padding * 2);
        scrollbarHeight = scrollHeight * Mathf.Clamp01(percent);
        scrollbar.sizeDelta = new Vector2(scrollbarWidth, scrollbarHeight);
        SetPosition(scrollPosition);
    }

    public void SetVisible(bool v)
    {
        canvasGroup.alpha = v ? 1 : 0;
    }
}
