using UnityEngine;

/// <summary>
/// "Press again to skip" prompt. SetVisible fades the group in or out; textOffset pushes the prompt
/// sideways and eases back to 0, so setting it before showing makes the prompt slide in.
/// </summary>
public class CutsceneSkipPrompt : MonoBehaviour
{
    public static float textOffset;
    private static bool visible;

    public RectTransform text;
    private CanvasGroup canvasGroup;
    private Vector2 origin;

    public static void SetVisible(bool v)
    {
        visible = v;
    }

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        if (text)
            origin = text.anchoredPosition;
        canvasGroup.alpha = 0f;
    }

    void Update()
    {
        // Unscaled, so the prompt still animates if the cutscene slows time.
        float dt = Time.unscaledDeltaTime;
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, visible ? 1f : 0f, 0.1f * 60f * dt);
        textOffset = Mathf.MoveTowards(textOffset, 0f, 4f * 60f * dt);
        if (text)
            text.anchoredPosition = new Vector2(origin.x + textOffset, origin.y);
    }
}
