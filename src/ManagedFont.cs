using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Keeps the Text or TMP_Text on its object in the font of the current language, or of an override
/// language (for example a language's own name in the settings list), and follows language changes.
/// </summary>
public class ManagedFont : MonoBehaviour
{
    private string overrideLanguage;

    void Start()
    {
        EventManager.StartListening("UpdateLanguage", new UnityAction(UpdateCurrentFont));
        UpdateCurrentFont();
    }

    /// <summary>
    /// An empty or null language clears the override.
    /// </summary>
    public void SetOverrideLanguage(string language)
    {
        overrideLanguage = string.IsNullOrEmpty(language) ? null : language;
        UpdateCurrentFont();
    }

    public void UpdateCurrentFont()
    {
        if (this == null)
            return;
        // The font getters read MainScr.language, so it is swapped for the override during the
        // lookup and restored right after.
        string current = MainScr.language;
        if (overrideLanguage != null)
            MainScr.language = overrideLanguage;
        try
        {
            Text text = GetComponent<Text>();
            TMP_Text tmp = GetComponent<TMP_Text>();
            if (text)
                text.font = MainScr.GetCurrentLanguageFont();
            else if (tmp)
                tmp.font = MainScr.GetCurrentTMPFontAsset();
        }
        finally
        {
            MainScr.language = current;
        }
    }
}
