using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name over the boss bar: bossname is a string key, shown in the current language while the boss
/// bar is active.
/// </summary>
public class BossNamesScr : MonoBehaviour
{
    public static string bossname = string.Empty;

    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
        SetAlpha(0f);
    }

    void FixedUpdate()
    {
        text.text = Label(bossname);
        SetAlpha(Mathf.MoveTowards(text.color.a, BossHPBarScr.active ? 1f : 0f, 0.05f * 60f * Time.deltaTime));
    }

    /// <summary>
    /// The string of a key in the current language, or the key itself when the table lacks it.
    /// </summary>
    public static string Label(string key)
    {
        if (string.IsNullOrEmpty(key))
            return string.Empty;
        string s = MainScr.GetString(key);
        return string.IsNullOrEmpty(s) ? key : s;
    }

    void SetAlpha(float a)
    {
        Color c = text.color;
        c.a = a;
        text.color = c;
    }
}
