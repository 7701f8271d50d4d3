using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen black Image for cutscenes. Callers set the static fade (true fades to black, false
/// back to clear) and CutsceneBlackScreenFadeSpd, the alpha gained or lost per 60th of a second.
/// </summary>
public class CutsceneBlackScreen : MonoBehaviour
{
    public static bool fade;
    public static float CutsceneBlackScreenalpha;
    public static float CutsceneBlackScreenFadeSpd = 0.05f;

    // Preset speeds: 0.05 (the default) takes about 20 ticks, Medium about 33, Slow 50 and
    // VerySlow 100.
    public const float CutsceneBlackScreenFadeSpdMedium = 0.03f;
    public const float CutsceneBlackScreenFadeSpdSlow = 0.02f;
    public const float CutsceneBlackScreenFadeSpdVerySlow = 0.01f;

    private Image image;

    void Awake()
    {
        image = GetComponent<Image>();
        Apply();
    }

    void FixedUpdate()
    {
        CutsceneBlackScreenalpha = Mathf.MoveTowards(CutsceneBlackScreenalpha, fade ? 1f : 0f, CutsceneBlackScreenFadeSpd * 60f * Time.deltaTime);
        Apply();
    }

    void Apply()
    {
        if (image == null)
            return;
        Color c = image.color;
        c.a = CutsceneBlackScreenalpha;
        image.color = c;
        image.enabled = CutsceneBlackScreenalpha > 0f;
    }
}
