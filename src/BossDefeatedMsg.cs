using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message shown when a boss falls: set msg (a string key), then Activate fades the text in, holds
/// it and fades it out again.
/// </summary>
public class BossDefeatedMsg : MonoBehaviour
{
    public static string msg = string.Empty;
    private static float step = -1f;

    public float fadeTime = 30f;
    public float holdTime = 180f;
    private Text text;

    public static void Activate()
    {
        step = 0f;
    }

    void Awake()
    {
        text = GetComponent<Text>();
        SetAlpha(0f);
    }

    void FixedUpdate()
    {
        if (step < 0f)
            return;
        // step counts 60ths of a second: fade in, hold, fade out, then stop at -1.
        step += 60f * Time.deltaTime;
        text.text = BossNamesScr.Label(msg);
        float a = step < fadeTime ? step / fadeTime : 1f - (step - fadeTime - holdTime) / fadeTime;
        SetAlpha(Mathf.Clamp01(a));
        if (step > holdTime + fadeTime * 2f)
        {
            step = -1f;
            SetAlpha(0f);
        }
    }

    void SetAlpha(float a)
    {
        Color c = text.color;
        c.a = a;
        text.color = c;
    }
}
