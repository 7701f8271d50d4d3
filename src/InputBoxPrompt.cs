/*
 * Drives an on-screen interact prompt whose text key and visibility are set through the static
 * text and mode fields. Each physics step it localizes the text and narrows it to fit beside the
 * button icon. It also forces the prompt hidden during cutscenes or active dialogue, then fades
 * the canvas group toward 0 or 1. The button icon and label are rebuilt on the UpdateInputs event
 * so they match the current keyboard or gamepad binding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class InputBoxPrompt : MonoBehaviour {
    public static string text = "prompt_01";
    public static int mode = -1;
    public enum Mode { Hide, Action } // the values of mode: 0 fades the prompt out, 1 in

    private CanvasGroup canvasGroup;

    public TMP_Text promptText;
    public Image buttonIcon;
    public TMP_Text buttonText;
    private RectTransform promptTextRT;
    private RectTransform promptBoxRT;

    private static float textPadding = 88f;
    private float buttonWidth = 64f;

    private UnityAction inputUpdateEventListener;

    void Awake () {
        promptTextRT = promptText.GetComponent<RectTransform>();
        promptBoxRT = transform.GetChild(0).GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
        inputUpdateEventListener = new UnityAction (UpdateButtonIcon);
        EventManager.StartListening("UpdateInputs", inputUpdateEventListener);
    }

    void Start () {
        UpdateButtonIcon();
    }

    void OnDisable () {
        mode = 0;
    }

    void FixedUpdate () {
        promptText.text = MainScr.GetString(text);
        Vector2 v = promptTextRT.sizeDelta;
        // Text width is capped at the box width minus the button width and padding; e.g. a 600
        // wide box with a 64 wide button leaves at most 448.
        v.x = Mathf.Clamp(promptText.preferredWidth, 0f, promptBoxRT.sizeDelta.x - buttonWidth - textPadding);
        promptTextRT.sizeDelta = v;

        if (MainScr.sys_cutscene == 1 || !MainScr.MainObj.GetComponent<DialogueManager>().IsInactive) mode = 0;

        // At 4.5 per second a full fade takes about 0.22 seconds; the starting mode of -1 leaves
        // alpha untouched, so it stays at the 0 set in Awake.
        if (mode == 0) canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0f, 4.5f * Time.deltaTime);
        else if (mode == 1) canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1f, 4.5f * Time.deltaTime);
    }

    public void UpdateButtonIcon () {
        HUDMain hScr = MainScr.GameHUDObj.GetComponent<HUDMain>();
        if (MainScr.inputType == InputType.Keyboard) {
            int i = 0;
            Vector2 size = new Vector2 (64f, 64f);
            // The Interact binding of both the keyboard and gamepad mappings is the one shown in this
            // prompt.
            KeyCode kDef = Controller.keyboardMapping[(int)Controller.Keys.Interact];
            string s = kDef.ToString();

            if (KeyConfigController.keyStrings.ContainsKey(kDef)) s = KeyConfigController.keyStrings[kDef];
            // Labels longer than three characters switch to the wide sprite (index 1) and a 156.8
            // wide icon. That width also becomes buttonWidth, which shrinks the space left for
            // prompt text in FixedUpdate.
            if (s.Length > 3) {
                i = 1;
                size = new Vector2(156.8f, 64f);
            }
            buttonIcon.sprite = hScr.GetInputKeyboardSprite(i);
            buttonIcon.GetComponent<RectTransform>().sizeDelta = size;
            buttonText.gameObject.SetActive(true);
            buttonText.text = s;
            buttonWidth = size.x;
        }
        else {
            Vector2 size = new Vector2(64f, 64f);
            buttonIcon.GetComponent<RectTransform>().sizeDelta = size;
            buttonIcon.sprite = hScr.GetInputButtonSprite(Controller.gamepadMapping[(int)Controller.Keys.Interact]);
            buttonText.gameObject.SetActive(false);
            buttonText.text = string.Empty;
            buttonWidth = size.x;
        }
    }
}
