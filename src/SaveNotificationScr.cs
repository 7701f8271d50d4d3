using UnityEngine;

/// <summary>
/// "Saved" notice. Works like AreaNamesScr: setting mode to "increasing" fades the group in, it
/// holds for holdTime ticks, then "decreasing" fades it out and ends in "invisible".
/// </summary>
public class SaveNotificationScr : MonoBehaviour
{
    public static string mode = "invisible";

    public float fadeSpeed = 0.05f;
    public float holdTime = 90f;
    private CanvasGroup canvasGroup;
    private float hold;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
    }

    void Update()
    {
        // Unscaled, since a save can happen while the game is paused.
        float step = 60f * Time.unscaledDeltaTime;
        if (mode == "increasing")
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1f, fadeSpeed * step);
            if (canvasGroup.alpha >= 1f)
            {
                hold = holdTime;
                mode = "visible";
            }
        }
        else if (mode == "visible")
        {
            hold -= step;
            if (hold <= 0f)
                mode = "decreasing";
        }
        else if (mode == "decreasing")
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0f, fadeSpeed * step);
            if (canvasGroup.alpha <= 0f)
                mode = "invisible";
        }
        else
        {
            canvasGroup.alpha = 0f;
        }
    }
}
