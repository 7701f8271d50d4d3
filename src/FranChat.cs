/*
 * Shows a fading chat panel with text, a background and a face icon, driven by static flags that
 * every instance shares. SetNotification stores the text and raises reset; the next FixedUpdate
 * copies the text into the label, zeroes the alphas and sets active. While active, the panel fades
 * in, slides sideways and deactivates itself once step passes 300, about five seconds. Whenever it
 * is inactive, it fades out; Disable and the "LoadingScreen" event hide it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FranChat : MonoBehaviour
{
    public static bool reset;
    public static bool disable;
    public static bool active = false;
    
    public Color alpha; //for text
    public Color alpha2; //for face
    
    
    public static string text;
    
    public static Sprite icon;

    TMP_Text my_text;
    Image my_icon;
    Image my_bg;

    float step;

    Vector3 initPos;
    RectTransform rectTransform;
    public float textOffset;

    bool sndFlag;
    float textLength;
    public Sprite[] FranFaces;

    private UnityEngine.Events.UnityAction eventListener;

    void Awake()
    {
        // Relies on the child order: background at index 0, label at 1, face icon at 2.
        my_icon = transform.GetChild(2).GetComponent<Image>();
        my_text = transform.GetChild(1).GetComponent<TMP_Text>();
        my_bg = transform.GetChild(0).GetComponent<Image>();

        rectTransform = GetComponent<RectTransform>();

        // alpha keeps the label's colour with zero opacity and is also applied to the background,
        // so both share that colour; alpha2 changes only opacity and keeps its inspector colour.
        alpha = my_text.color;
        alpha.a = 0f;

        alpha2.a = 0f;

        eventListener = new UnityEngine.Events.UnityAction(UpdateRendering);
        EventManager.StartListening("LoadingScreen", eventListener);

        initPos = rectTransform.anchoredPosition;
    }

    public void UpdateRendering()
    {
        alpha.a = 0f;
        alpha2.a = 0f;
        my_text.color = alpha;
        my_bg.color = alpha;
        my_icon.color = alpha2;
    }

    void FixedUpdate()
    {
        // reset is handled before disable, so if both are raised in the same step, the panel ends
        // up inactive and hidden.
        if (reset)
        {
            my_text.text = text;
            step = 0f;
            textOffset = 0f;
            textLength = 0f;
            sndFlag = false;
            active = true;
            alpha.a = 0f;
            alpha2.a = 0f;
            my_text.color = alpha;
            my_bg.color = alpha;
            my_icon.color = alpha2;
            reset = false;

        }

        if (disable)
        {
            step = 0f;
            textOffset = 0f;
            textLength = 0f;
            active = false;
            alpha.a = 0f;
            alpha2.a = 0f;
            my_text.color = alpha;
            my_bg.color = alpha;
            my_icon.color = alpha2;
            disable = false;
        }

        if (active)
        {

            step += 60 * Time.deltaTime;
            // The face sprite is re-read every step, using save-data event 10 as an index into
            // FranFaces.
            my_icon.sprite = FranFaces[GameData.current.MomoEvent[10]];

            if (step > 300)
            {
                step = 0;
                active = false;
            }

            if(alpha.a < 1)
            {
                // At 0.051 per 1/60 s, opacity goes from 0 to full in about 20 steps (a third of a
                // second); it is not clamped, so it can end slightly above 1.
                alpha.a += 0.051f * Time.deltaTime * 60;
            }
            if (alpha2.a < 1)
            {
                alpha2.a += 0.051f * Time.deltaTime * 60;
            }
            my_text.color = alpha;
            my_bg.color = alpha;
            my_icon.color = alpha2;

            // The offset eases toward initPos.x - 4 and is added to initPos.x, so with initPos.x =
            // 100 the panel slides from 100 toward 196.
            textOffset = Mathf.Lerp(textOffset, initPos.x - 4, 0.25f * Time.deltaTime * 60);

            rectTransform.anchoredPosition = new Vector2(initPos.x+textOffset, initPos.y);
        }
        else
        {
            if (alpha.a >0)
            {
                alpha.a -= 0.051f * Time.deltaTime * 60;
            }

            if (alpha2.a >0)
            {
                alpha2.a -= 0.051f * Time.deltaTime * 60;
            }
            my_text.color = alpha;
            my_bg.color = alpha;
            my_icon.color = alpha2;
        }
	}

    /// <summary>
    /// Only stores the text and raises reset; nothing changes on screen until the next FixedUpdate.
    /// </summary>
    public static void SetNotification(string text, int icon)
    {
        FranChat.text = text;
        reset = true;
    }

    public static void Disable()
    {
        disable = true;
    }

}
