/*
 * Drives a loading overlay on a time-scale-independent update. While loading is set, the text
 * shows a loading message and both colours jump to full opacity. Once loading is cleared, both
 * fade out. Awake takes the image and text from the first two children and starts both colours
 * transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : TimeScaleIndependentUpdate
{
    Text t;
    Image i;

    public bool loading;

    public bool hasFadedCompletely;

    public Color bg_color;
    public Color text_color;

    float step = 0f;

    protected override void Awake()
    {
        base.Awake();

        i = gameObject.transform.GetChild(0).GetComponent<Image>();
        t = gameObject.transform.GetChild(1).GetComponent<Text>();

        bg_color.a = 0;
        text_color.a = 0;
    }

    protected override void Update()
    {
        base.Update();

        UpdateLoading();
    }

    public void UpdateLoading()
    {
        if (loading)
        {
            // In debug mode the text shows the map loader's message instead of the localized
            // string.
            if (MainScr.sys_debug == 1f)
                t.text = "Loading... " + DebugMapSelector.loadMSG;
            else
                t.text = MainScr.GetString("ui_loading");

            var tempTC = text_color;
            tempTC.a = 1;
            text_color = tempTC;

            var tempBC = bg_color;
            tempBC.a = 1;
            bg_color = tempBC;
        }
        else if(!loading)
        {
            var tempTC = text_color;
            // Fading at 3 alpha per second takes full opacity to zero in about a third of a
            // second.
            if(tempTC.a > 0)
                tempTC.a -= 3f * deltaTime;
            text_color = tempTC;

            var tempBC = bg_color;
            if (tempBC.a > 0)
                tempBC.a -= 3f * deltaTime;
            bg_color = tempBC;
        }

        t.color = text_color;
        i.color = bg_color;
    }
}
