/*
 * Shows a level-up message while the static display flag is set, switching the text, background
 * and particle objects on or off each physics step. When displayTime runs out, it clears the flag
 * itself and resets the timer for the next display.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpNotification : MonoBehaviour
{
    public static bool display = false;

    public Text txt;
    public Image bg;
    public ParticleSystem fx;

    public float displayTime = 60f;

    void Start()
    {

    }

    public string getString()
    {
        return MainScr.GetString("sys_dia16");
    }

    void FixedUpdate()
    {
        if (!display)
        {
            txt.transform.gameObject.SetActive(false);
            bg.transform.gameObject.SetActive(false);
            fx.transform.gameObject.SetActive(false);

            return;
        }

        // Counts down 60 units per second, so the default 60 lasts about one second.
        displayTime -= (60f * Time.deltaTime);
        if (displayTime <= 0f)
        {
            displayTime = 60f;
            display = false;
        }

        txt.transform.gameObject.SetActive(true);
        bg.transform.gameObject.SetActive(true);
        fx.transform.gameObject.SetActive(true);

        txt.text = getString();
    }
}
