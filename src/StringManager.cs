/*
 * Holds localized text loaded from XML and writes it into UI text components. XMLStrings is filled
 * by XML deserialization as a list of name/content pairs, and init copies them into a lookup
 * dictionary, then sets the language-name keys so each language is shown in its own script. init
 * must run before getString, because getString reads only the dictionary. XmlToString resolves
 * either one string id or a format string built from ids and literal text through
 * MainScr.GetString. It writes the result into a Text or TMP_Text on the same object, refreshing
 * on Start and whenever an "UpdateLanguage" event fires.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

[XmlRoot("strings")]
public class XMLStrings
{
    [XmlElement("string")]
    public List<DialogueString> strings = new List<DialogueString>();

    /// <summary>
    /// Filled only by init; until init runs, getString returns an empty string for every name.
    /// </summary>
    Dictionary<string, string> dictionary = new Dictionary<string, string>();

    public void init()
    {
        foreach(DialogueString str in strings)
        {
            AddDialogueString(str);
        }

        // These are set after the XML entries, so they overwrite any XML entry that uses the same
        // key.
        SetString("setting_english", "English");
        SetString("setting_japanese", "日本語");
        SetString("setting_spanish", "Español");
        SetString("setting_ptbr", "Português");
        SetString("setting_french", "Français");
        SetString("setting_italian", "Italiano");
        SetString("setting_german", "Deutsch");
        SetString("setting_schinese", "简体中文");
        SetString("setting_tchinese", "繁體中文");
        SetString("setting_korean", "한국어");
        SetString("setting_russian", "Русский");
    }

    public string getString(string name)
    {
        string str = string.Empty;
        // A null name or an unknown key yields string.Empty instead of throwing, and a key mapped
        // to null also comes back empty.
        if(name != null && dictionary.ContainsKey(name))
        {
            str = dictionary[name];
        }

        if (string.IsNullOrEmpty(str))
        {
            str = string.Empty;
        }

        return str;
    }

    void AddDialogueString(DialogueString str)
    {
        SetString(str.name, str.content);
    }

    /// <summary>
    /// A later duplicate name replaces the earlier content instead of making Dictionary.Add throw,
    /// so the last entry in the XML wins.
    /// </summary>
    void SetString(string name, string content)
    {
        if (dictionary.ContainsKey(name))
        {
            dictionary[name] = content;
        }
        else
        {
            dictionary.Add(name, content);
        }
    }
}

public class DialogueString
{
    [XmlAttribute("name")]
    public string name;
    [XmlText]
    public string content;
}

[System.Serializable]
public class XmlString
{
    public string text;
    /// <summary>
    /// When true, text is looked up as a string id; when false, it is inserted as written.
    /// </summary>
    public bool isXmlID = true;
}

public class XmlToString : MonoBehaviour
{

    public string xmlId;
    UnityAction eventListener;
    Text textMesh;
    TMP_Text tmpTextMesh;
    
    public bool isFormatString;
    public XmlString[] formatStringParams;
    public string formatStringStructure = string.Empty;

    void Awake()
    {
        textMesh = GetComponent<Text>();
        tmpTextMesh = GetComponent<TMP_Text>();
        eventListener = new UnityAction(UpdateString);
        // Registered here so a language change re-runs UpdateString on this component.
        EventManager.StartListening("UpdateLanguage", eventListener);
    }

    void Start()
    {
        UpdateString();
    }

    public void UpdateString()
    {
        // Does nothing if the object has neither a Text nor a TMP_Text.
        if (textMesh != null || tmpTextMesh != null)
        {
            string result = string.Empty;

            if (isFormatString)
            {
                string[] param = new string[formatStringParams.Length];
                for (int i = 0; i < formatStringParams.Length; i++)
                {
                    if (formatStringParams[i].isXmlID)
                    {
                        param[i] = MainScr.GetString(formatStringParams[i].text);
                    }
                    else
                    {
                        param[i] = formatStringParams[i].text;
                    }
                }

                // Each param fills the placeholder with its index: with structure "{0} x{1}" and
                // params [an id, the literal "3"], the result is the looked-up text followed by "
                // x3".
                result = string.Format(formatStringStructure, param);
            }
            else
            {
                result = MainScr.GetString(xmlId);
            }

            // If both components are present, both receive the same text.
            if (textMesh)
            {
                textMesh.text = result;
            }

            if (tmpTextMesh)
            {
                tmpTextMesh.text = result;
            }
        }
    }
}
