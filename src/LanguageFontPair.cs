/*
 * Serializable record tying a language name to its TextMeshPro and legacy fonts.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class LanguageFontPair
{
    public string language;
    public TMP_FontAsset tmpFont;
    public Material[] materialPresets;
    public Font font;
}
