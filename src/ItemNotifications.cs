/*
 * Shows a sliding text notification on screen. SetNotification stores the text in static fields
 * and sets reset. The next FixedUpdate loads the text, restarts the timer, and fades the text and
 * icon in while sliding the panel left; when the timer runs out they fade back out. Because the
 * fields are static, a newer call replaces the text on display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemNotifications : MonoBehaviour {
    public static bool reset = false;
    public static bool active = false;
    public Color alpha;
    public Color alpha2;
    public static string text;
    public static Sprite icon;
    Text my_text;
    Image my_icon;
    float step;
    Vector3 initPos;
    RectTransform rectTransform;
    float textOffset;
    bool sndFlag;
    float textLength;
    AudioSource source;
    UnityEngine.Events.UnityAction eventListener;

    void Awake() {
        alpha = new Color(255, 250, 212, 0);
        alpha2.a = 0;
        my_text = transform.GetChild(1).GetComponent<Text>();
        my_icon = transform.GetChild(0).GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
        source = GetComponent<AudioSource>();

        eventListener = new UnityEngine.Events.UnityAction(UpdateRendering);
        // A "LoadingScreen" event hides the notification at once through UpdateRendering.
        EventManager.StartListening("LoadingScreen", eventListener);

        initPos = rectTransform.anchoredPosition;
    }

    public void UpdateRendering() {
        alpha.a = 0f;
        alpha2.a = 0f;
        my_text.color = alpha;
        my_icon.color = alpha2;
    }

    void FixedUpdate() {
        if (reset) {
            my_text.text = text;
            step = 0f;
            textOffset = 0f;
            textLength = 0f;
            sndFlag = false;
            active = true;
            alpha.a = 0;
            alpha2.a = 0;
            my_text.color = alpha;
            my_icon.color = alpha2;
            textLength = 400;
            reset = false;
        }

        if (active) {
            // step rises by 60 per second, so the sound plays after about a sixtieth of a second,
            // and the notification stays active for about 5 seconds, until step passes 300.
            step += 60f * Time.deltaTime;

            if (step > 1f && !sndFlag) {
                MainScr.audioHandler.PlayOneShot(source, source.clip, AudioHandler.AudioType.SFX, false, true, 0f);
                sndFlag = true;
            }

            if (step > 300f) {
                step = 0f;
                active = false;
            }

            if (alpha.a < 1f) {
                // 0.051 × 60 gives about 3 per second, so a fade takes roughly a third of a
                // second.
                alpha.a += 0.051f * Time.deltaTime * 60f;
            }

            if (alpha2.a < 1f) {
                alpha2.a += 0.051f * Time.deltaTime * 60f;
            }

            my_text.color = alpha;
            my_icon.color = alpha2;
            // The panel moves left toward 400 units from its start position, covering a quarter of
            // the remaining distance every sixtieth of a second.
            textOffset = Mathf.Lerp(textOffset, textLength, 0.25f * Time.deltaTime * 60f);
            rectTransform.anchoredPosition = new Vector2(initPos.x - textOffset, initPos.y);
        }

        else {
            if (alpha.a > 0f) {
                alpha.a -= 0.051f * Time.deltaTime * 60;
            }

            if (alpha2.a > 0f) {
                alpha2.a -= 0.051f * Time.deltaTime * 60;
            }

            my_text.color = alpha;
            my_icon.color = alpha2;
        }
    }

    public static void SetNotification(string text, Sprite icon) {
        ItemNotifications.text = text;

        reset = true;
    }
}
