/*
 * Flashes a localized alert made of a text, an icon and two lights while the static active flag is
 * set. On the first active step, check guards a one-time rumble, closing of the FranChat panel and
 * a sound effect. The text and icon blink with a sine wave while the lights build up, then both
 * ramp up after checkStep passes 300; past 720, about twelve seconds, the alert turns itself off.
 * The "LoadingScreen" and "UpdateLanguage" events reset all of this state.
 */
using UnityEngine;
using UnityEngine.UI;

public class FranChatNotification : MonoBehaviour {

    public static bool active = false;
    float step;

    public Image icon;
    public Image light1;
    public Image light2;
    public Text text;

    public bool check;
    float checkStep;

    Color alpha;
    Color alpha2;

    private UnityEngine.Events.UnityAction eventListener;

    private AudioSource source;
    public AudioClip sfx;

    void Start()
    {
        source = GetComponent<AudioSource>();

        eventListener = new UnityEngine.Events.UnityAction(UpdateRendering);
        EventManager.StartListening("LoadingScreen", eventListener);
        EventManager.StartListening("UpdateLanguage", eventListener);

        alpha = text.color;
        alpha.a = 0;
        text.color = alpha;
        icon.color = alpha;

        alpha2 = light1.color;
        alpha2.a = 0;
        light1.color = alpha2;
        light2.color = alpha2;
    }

    public string getString()
    {
        return (MainScr.GetString("sys_dia07"));
    }

    public void UpdateRendering()
    {
        step = 0;
        alpha.a = 0;
        alpha2.a = 0;
        active = false;
        check = false;
        checkStep = 0;
    }

    void FixedUpdate()
    {
        if (active)
        {
            step += 60 * Time.deltaTime;

            float frequency = 12;

            text.text = getString();

            if (checkStep < 300)
            {
                // Text opacity is set directly from the sine, so it blinks, while the lights
                // accumulate it; with step gaining 60 per second and frequency 12, one sine period
                // spans about 75 units, roughly 1.26 s.
                alpha.a = Mathf.Sin(step / frequency) * 60f * Time.deltaTime;
                alpha2.a += Mathf.Sin(step / frequency) * 60f * Time.deltaTime;
            }
            else
            {
                alpha.a += 6f * Time.deltaTime;
                alpha2.a += 6f * Time.deltaTime;
            }

            if (!check)
            {
                Controller.setRumble(0.5f, 0.5f, 0.1f, 0);
                // Closes any chat panel so it does not show beside this alert.
                FranChat.disable = true;
                MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 0);
                check = true;
            }
        }
        else
        {
            checkStep = 0;
            step = 0;
            alpha.a -= 6f * Time.deltaTime;
            alpha2.a -= 6f * Time.deltaTime;
            check = false;
        }

        // The colours are applied before clamping, so an out-of-range value can show for one step;
        // the clamp takes effect on the next step.
        text.color = alpha;
        icon.color = alpha;
        light1.color = alpha2;
        light2.color = alpha2;

        alpha.a = Mathf.Clamp(alpha.a, 0, 1f);
        alpha2.a = Mathf.Clamp(alpha2.a, 0, 1f);

        if (check)
        {
            checkStep += 60 * Time.deltaTime;

            // checkStep gains 60 per second, so 300 is about five seconds and 720 about twelve.
            if(checkStep > 720)
            {
                active = false;
                check = false;
                checkStep = 0;
            }
        }
    }
}
