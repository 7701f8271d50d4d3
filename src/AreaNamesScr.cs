/*
 * Shows the text for the shared static areaName and fades its alpha according to the static mode
 * string, which other code can set. "increasing" fades up to maxAlpha, then switches itself to
 * "decreasing". "decreasing" fades back to zero and then settles in "invisible", while "visible"
 * holds maxAlpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaNamesScr : MonoBehaviour
{
    private Text rend;
    public static float alpha;
    public static string mode;
    public float maxAlpha = 0.7f;
    private float increaseSpeed = 0.004f;
    public static string areaName = "greet";

    public string getString()
    {
        return MainScr.GetString(areaName);
    }

    private void Awake()
    {
        mode = "invisible";
        rend = GetComponent<Text>();
    }

    public static void AreaNameReset()
    {
        mode = "invisible";
        alpha = 0f;
    }

    private void FixedUpdate()
    {
        rend.text = getString();
        if (mode == "invisible")
        {
            Color col2 = rend.color;
            // Alpha is held at zero here, so a later fade-in starts from zero.
            alpha = 0f;
            col2.a = alpha;
            rend.color = col2;
        }
        else if (mode == "visible")
        {
            Color col = rend.color;
            alpha = maxAlpha;
            col.a = alpha;
            rend.color = col;
        }
        else if (mode == "increasing")
        {
            Color col3 = rend.color;
            if (alpha < maxAlpha)
            {
                // At 0.004 per sixtieth of a second, reaching the default 0.7 takes 175 sixtieths
                // (about 2.9 s), and the last step can overshoot maxAlpha slightly.
                alpha += increaseSpeed * 60f * Time.deltaTime;
            }
            if (alpha >= maxAlpha)
            {
                mode = "decreasing";
            }
            col3.a = alpha;
            rend.color = col3;
        }
        else if (mode == "decreasing")
        { 
            Color col4 = rend.color;
            // Alpha may dip a little below zero here, and the invisible branch pins it back to
            // zero on the next tick.
            alpha -= increaseSpeed * 60f * Time.deltaTime;
            if (alpha <= 0f)
            {
                mode = "invisible";
            }
            col4.a = alpha;
            rend.color = col4;
        }
    }
}
