/*
 * Shows a floating "+N" label for collected ink above a followed object. AddInk adds to the
 * running amount and restarts a 1.5 second timer. Update counts that timer down: in the first 0.25
 * seconds the label slides up and fades in, then it holds, and in the last 0.25 seconds it fades
 * out. The localized suffix is reloaded whenever UpdateLanguage fires.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class InkCollectText : MonoBehaviour {
    private UnityAction eventListener;

    private UICompFollowObject followObject;
    private string inkText;
    private TMP_Text text;
    private int ink;
    private float timer;

    private float duration = 1.5f, fadeIn = 0.25f, fadeOut = 0.25f;
    private float lerpDistance = 0.25f;

    void Awake () {
        followObject = GetComponent<UICompFollowObject>();
        text = GetComponent<TMP_Text>();
        eventListener = new UnityAction (UpdateCurrentText);
        EventManager.StartListening("UpdateLanguage", eventListener);
    }

    void Start () {
        UpdateCurrentText();
    }

    void UpdateCurrentText () {
        inkText = MainScr.GetString("ui_getexp");
    }

    void OnDisable () {
        ink = 0;
        timer = 0f;
        text.color = MainScr.SetColorAlpha(text.color, 0f);
    }

    void OnEnable () {
        ink = 0;
        timer = 0f;
        text.color = MainScr.SetColorAlpha(text.color, 0f);
    }

    void Update () {
        if (timer > 0f) {
            timer = Mathf.MoveTowards (timer, 0f, Time.deltaTime);
            if (timer > duration - fadeIn) {
                // f runs from 1 down to 0 across the fade-in window; e.g. timer 1.375 gives f =
                // (1.375 - 1.25) / 0.25 = 0.5, putting the label halfway between offsets 2.15 and
                // 2.4 at half alpha.
                float f = (timer - (duration-fadeIn)) / (fadeIn);
                followObject.offset.y = Mathf.Lerp(2.4f-lerpDistance, 2.4f, 1f-f);
                text.color = MainScr.SetColorAlpha(text.color, 1f-f);
            }
            else {
                followObject.offset.y = 2.4f;
                text.color = MainScr.SetColorAlpha(text.color, Mathf.Clamp(timer / fadeOut, 0f, 1f));
            }
            followObject.UpdatePos();
        }
        else if (timer <= 0f) {
            text.color = MainScr.SetColorAlpha(text.color, 0f);
            ink = 0;
        }
    }

    public void AddInk (int i) {
        ink += i;
        timer = duration;
        string str = inkText;
        text.text = string.Format("+{0} " + str, ink);
    }
}
