using UnityEngine;

/// <summary>
/// Date and place caption of a cutscene: mode 1 fades it in, 0 fades it out.
/// </summary>
public class DateLocationScr : MonoBehaviour
{
    public static int mode;

    /// <summary>
    /// Alpha per 60th of a second; 0.02 takes 50 ticks for a full fade.
    /// </summary>
    public float fadeSpeed = 0.02f;
    private CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvasGroup.alpha = mode == 1 ? 1f : 0f;
    }

    void FixedUpdate()
    {
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, mode == 1 ? 1f : 0f, fadeSpeed * 60f * Time.deltaTime);
    }
}
