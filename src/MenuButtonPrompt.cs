/*
 * Builds a row of button prompts, one icon and one label per entry in buttonPrompts, and keeps
 * them matched to the current input device and language. Start calls Initialize, which creates an
 * image and a text copy for each entry, saves a copy of each entry's settings, runs Refresh, and
 * subscribes UpdateStrings and Refresh to the "UpdateLanguage" and "UpdateInputs" events. Refresh
 * sets the icons from MainScr.inputType and the Controller mappings, then sets the labels from
 * MainScr.GetString. Update fades the CanvasGroup toward full or zero alpha according to show, so
 * Show and Hide only flip that flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class MenuButtonPrompt : MonoBehaviour
{
    /// <summary>
    /// One prompt entry; its visible flag is combined with input-type filtering whenever icons and
    /// labels are rebuilt.
    /// </summary>
    [System.Serializable]
    public class MenuButtonPromptPair
    {
        public Controller.Keys button;
        public string textReference;
        /// <summary>
        /// When not empty, gamepad mode asks HUDMain for a sprite by this name instead of looking
        /// up the button mapping; keyboard mode ignores it.
        /// </summary>
        public string buttonOverride = string.Empty;
        /// <summary>
        /// Keyboard entries are hidden while the gamepad is in use and Gamepad entries while the
        /// keyboard is in use; any other value is shown under both.
        /// </summary>
        public InputType inputType = InputType.Shared;

        public bool visible = true;
    }

    public TMP_Text textPrefab;
    public Image imagePrefab;
    /// <summary>
    /// Parallel to buttonPrompts by index and filled by Initialize, so every index-based method
    /// needs Initialize to have run first.
    /// </summary>
    private TMP_Text[] textObjects;
    private Image[] imageObjects;

    public MenuButtonPromptPair[] buttonPrompts;
    /// <summary>
    /// Holds separate objects rather than references, because ResetToDefault writes back into the
    /// same buttonPrompts entries that later calls edit.
    /// </summary>
    private MenuButtonPromptPair[] defaultButtonPrompts;

    private UnityAction languageUpdateEventListener;
    private UnityAction inputUpdateEventListener;
    private HUDMain hudMain;

    private CanvasGroup canvasGroup;
    /// <summary>
    /// Alpha units per second, so a full fade takes 1 / 8 = 0.125 seconds.
    /// </summary>
    private const float fadeSpeed = 8.0f;
    public bool displayBackground = true;
    public bool show = true;

    /// <summary>
    /// Added to each label's preferred width so the text box is a little wider than the text.
    /// </summary>
    private float textPadding = 16f;

    void Awake()
    {
        // canvasGroup must be present here, because Initialize and Update read it without a null
        // check.
        hudMain = MainScr.GameHUDObj.GetComponent<HUDMain>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    // Use this for initialization
    void Initialize()
    {
        // For each entry the image copy is parented before the text copy, so the children
        // alternate image, text in sibling order.
        textObjects = new TMP_Text[buttonPrompts.Length];
        imageObjects = new Image[buttonPrompts.Length];
        defaultButtonPrompts = new MenuButtonPromptPair[buttonPrompts.Length];

        for (int i = 0; i < buttonPrompts.Length; i++)
        {
            GameObject g1 = Instantiate(imagePrefab.gameObject, transform, false);
            imageObjects[i] = g1.GetComponent<Image>();

            GameObject g2 = Instantiate(textPrefab.gameObject, transform, false);
            textObjects[i] = g2.GetComponent<TMP_Text>();

            // Copies field by field so that later edits to buttonPrompts[i] do not alter the saved
            // defaults.
            defaultButtonPrompts[i] = new MenuButtonPromptPair();
            defaultButtonPrompts[i].button = buttonPrompts[i].button;
            defaultButtonPrompts[i].buttonOverride = buttonPrompts[i].buttonOverride;
            defaultButtonPrompts[i].textReference = buttonPrompts[i].textReference;
            defaultButtonPrompts[i].inputType = buttonPrompts[i].inputType;
            defaultButtonPrompts[i].visible = buttonPrompts[i].visible;

            ManagedFont mf = g2.GetComponent<ManagedFont>();
            if (mf)
            {
                mf.UpdateCurrentFont();
            }
        }

        // Runs once before subscribing, so the prompts show correct content without waiting for an
        // event.
        Refresh();

        languageUpdateEventListener = new UnityAction(UpdateStrings);
        EventManager.StartListening("UpdateLanguage", languageUpdateEventListener);

        inputUpdateEventListener = new UnityAction(Refresh);
        EventManager.StartListening("UpdateInputs", inputUpdateEventListener);

        if (!displayBackground)
        {
            // Needs an Image on this object; a zero-alpha colour hides the background while the
            // prompts stay visible.
            GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }

        // Sets alpha directly, so the first appearance does not fade in.
        canvasGroup.alpha = (show) ? 1.0f : 0.0f;
    }

    void Start()
    {
        Initialize();
    }

    void Update()
    {
        // Example: alpha 0 with show true and deltaTime 0.016 moves alpha by 0.128 per frame and
        // reaches 1 after about eight frames.
        if ((canvasGroup.alpha != 1.0f && show) || ((canvasGroup.alpha != 0.0f && !show)))
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, (show ? 1.0f : 0.0f), fadeSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Destroys the objects counted by the old array before swapping in pairs. With init false, the
    /// arrays still reference the destroyed objects until a later call with init true rebuilds
    /// them.
    /// </summary>
    public void SetButtonPromptData(MenuButtonPromptPair[] pairs, bool init = true)
    {
        for (int i = 0; i < buttonPrompts.Length; i++)
        {
            Destroy(imageObjects[i].gameObject);
            Destroy(textObjects[i].gameObject);
        }
        buttonPrompts = pairs;

        if (init)
        {
            Initialize();
        }
    }

    /// <summary>
    /// True for a keyboard-only prompt while the gamepad is used, or the other way round.
    /// </summary>
    bool IsForOtherInput(MenuButtonPromptPair prompt)
    {
        return (MainScr.inputType == InputType.Gamepad && prompt.inputType == InputType.Keyboard)
            || (MainScr.inputType == InputType.Keyboard && prompt.inputType == InputType.Gamepad);
    }

    public void UpdateStrings()
    {
        for (int i = 0; i < buttonPrompts.Length; i++)
        {
            // An empty text reference or an entry for the other input device hides the label.
            // Otherwise the width becomes the preferred width plus padding, for example 100 + 16 =
            // 116, while the height is kept.
            if (buttonPrompts[i].textReference == string.Empty || IsForOtherInput(buttonPrompts[i]))
            {
                textObjects[i].gameObject.SetActive(false);
                continue;
            }
            textObjects[i].text = MainScr.GetString(buttonPrompts[i].textReference);

            Vector2 prefVal = textObjects[i].GetPreferredValues();
            RectTransform rt = textObjects[i].gameObject.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(prefVal.x + textPadding, rt.sizeDelta.y);
            textObjects[i].gameObject.SetActive(buttonPrompts[i].visible);
        }
    }

    public void UpdateIcons()
    {
        for (int i = 0; i < buttonPrompts.Length; i++)
        {
            // In gamepad mode, the sprite comes from buttonOverride first, then from
            // gamepadMapping keyed by the button's integer value. If neither applies, the sprite
            // is null and the icon is hidden.
            if (MainScr.inputType == InputType.Gamepad)
            {
                if (buttonPrompts[i].inputType == InputType.Keyboard)
                {
                    imageObjects[i].gameObject.SetActive(false);
                    continue;
                }

                if (buttonPrompts[i].buttonOverride != string.Empty)
                {
                    imageObjects[i].sprite = hudMain.GetInputSprite(buttonPrompts[i].buttonOverride);
                }
                else if (Controller.gamepadMapping.ContainsKey((int)buttonPrompts[i].button))
                {
                    imageObjects[i].sprite = hudMain.GetInputButtonSprite(Controller.gamepadMapping[(int)buttonPrompts[i].button]);
                }
                else
                {
                    imageObjects[i].sprite = null;
                }

                if (imageObjects[i].sprite == null)
                {
                    imageObjects[i].gameObject.SetActive(false);
                }
                else
                {
                    imageObjects[i].gameObject.SetActive(buttonPrompts[i].visible);
                }

                // Clears the key label that keyboard mode writes into the icon's child text.
                imageObjects[i].GetComponentInChildren<TMP_Text>(true).text = string.Empty;
            }
            else if (MainScr.inputType == InputType.Keyboard)
            {
                // Input types other than Gamepad and Keyboard match neither branch, so their icons
                // are left as they were.
                if (buttonPrompts[i].inputType == InputType.Gamepad)
                {
                    imageObjects[i].gameObject.SetActive(false);
                    continue;
                }

                // Defaults to square sprite 0 at 48 by 48. A label longer than three characters,
                // such as "Enter", switches to sprite 1 at 117.6 by 48.
                int index = 0;
                Vector2 dim = new Vector2(48, 48);
                if (!Controller.keyboardMapping.ContainsKey((int)buttonPrompts[i].button))
                {
                    imageObjects[i].gameObject.SetActive(false);
                    continue;
                }

                KeyCode key = Controller.keyboardMapping[(int)buttonPrompts[i].button];
                string label = key.ToString();
                // A name from keyStrings replaces the KeyCode enum name when one exists.
                if (KeyConfigController.keyStrings.ContainsKey(key))
                {
                    label = KeyConfigController.keyStrings[key];
                }
                if (label.Length > 3)
                {
                    index = 1;
                    dim = new Vector2(117.6f, 48f);
                }

                imageObjects[i].sprite = hudMain.GetInputKeyboardSprite(index);
                imageObjects[i].GetComponent<RectTransform>().sizeDelta = dim;
                imageObjects[i].GetComponentInChildren<TMP_Text>(true).text = label;
                imageObjects[i].gameObject.SetActive(buttonPrompts[i].visible);
            }
        }
    }

    public void Refresh()
    {
        UpdateIcons();
        UpdateStrings();
    }

    /// <summary>
    /// An index out of range is ignored. Otherwise the label logic of UpdateStrings is applied to
    /// that single entry.
    /// </summary>
    public void SetString(int index, string textRef)
    {
        if (index >= 0 && index < buttonPrompts.Length)
        {
            buttonPrompts[index].textReference = textRef;
            if (buttonPrompts[index].textReference != string.Empty && !IsForOtherInput(buttonPrompts[index]))
            {
                textObjects[index].text = MainScr.GetString(buttonPrompts[index].textReference);

                Vector2 prefVal = textObjects[index].GetPreferredValues();
                RectTransform rt = textObjects[index].gameObject.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(prefVal.x + textPadding, rt.sizeDelta.y);
                textObjects[index].gameObject.SetActive(buttonPrompts[index].visible);
            }
            else
            {
                textObjects[index].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Copies the saved defaults back into the existing entries, then rebuilds icons and labels.
    /// </summary>
    public void ResetToDefault()
    {
        for (int i = 0; i < buttonPrompts.Length; i++)
        {
            buttonPrompts[i].button = defaultButtonPrompts[i].button;
            buttonPrompts[i].buttonOverride = defaultButtonPrompts[i].buttonOverride;
            buttonPrompts[i].textReference = defaultButtonPrompts[i].textReference;
            buttonPrompts[i].inputType = defaultButtonPrompts[i].inputType;
            buttonPrompts[i].visible = defaultButtonPrompts[i].visible;
        }

        Refresh();
    }

    /// <summary>
    /// Turns both objects on or off directly, without the input-type and empty-sprite checks, so a
    /// hidden prompt for the other device can reappear until the next Refresh.
    /// </summary>
    public void SetVisible(int index, bool v = true)
    {
        if (index >= 0 && index < buttonPrompts.Length)
        {
            buttonPrompts[index].visible = v;
            textObjects[index].gameObject.SetActive(v);
            imageObjects[index].gameObject.SetActive(v);
        }
    }

    public void SetVisibleAll(bool v = true)
    {
        for (int i = 0; i < buttonPrompts.Length; i++)
        {
            buttonPrompts[i].visible = v;
            textObjects[i].gameObject.SetActive(v);
            imageObjects[i].gameObject.SetActive(v);
        }
    }

    /// <summary>
    /// Has no bounds check and changes data only; nothing on screen changes until Refresh or
    /// ResetToDefault runs.
    /// </summary>
    public void SetButtonPrompt(int index, Controller.Keys key, InputType inputType, string textRef, bool visible = true, string buttonOverride = "")
    {
        buttonPrompts[index].button = key;
        buttonPrompts[index].buttonOverride = buttonOverride;
        buttonPrompts[index].inputType = inputType;
        buttonPrompts[index].textReference = textRef;
        buttonPrompts[index].visible = visible;
    }

    /// <summary>
    /// Update performs the fade toward the new show value.
    /// </summary>
    public void Show()
    {
        if (!show)
        {
            show = true;
        }
    }

    public void Hide()
    {
        if (show)
        {
            show = false;
        }
    }
}
