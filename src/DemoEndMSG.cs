/*
 * Fades in a demo-end message made of a child Image and a child Text whenever the static active
 * flag is set, and hides both while it is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoEndMSG : MonoBehaviour
{
    Image i;
    Text t;
    public static bool active = false;
    float step;
    Color c1, c2;

    // Start is called before the first frame update
    void Start()
    {
        i = transform.GetChild(0).GetComponent<Image>();
        t = transform.GetChild(1).GetComponent<Text>();

        c1 = i.color;
        c2 = t.color;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Colours are applied at the start of each tick, so an alpha change shows up one tick
        // later.
        i.color = c1;
        t.color = c2;

        if (active == true)
        {
            // At a 0.02 s fixed step, step reaches 1.2 on the first active tick, and each alpha
            // then rises by 0.36 per tick (0.36, 0.72, 1.08), so the fade completes in three
            // ticks.
            step += 60 * Time.deltaTime;
            if (step > 1)
            {
                if (c1.a < 1)
                {
                    c1.a += (18 * Time.deltaTime);
                }
                if (c2.a < 1)
                {
                    c2.a += (18 * Time.deltaTime);
                }
            }
        }
        else
        {
            c1.a = 0;
            c2.a = 0;
        }
    }
}
