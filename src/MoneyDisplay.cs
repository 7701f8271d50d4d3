/*
 * Shows Platformer3D.player_money followed by " ml" on the Text each fixed step and runs a size
 * pulse. Other code sets the static SizeMode to 1 to grow the font to 48; it then switches to 2
 * and shrinks back to 42. Awake sets -1, which leaves the size alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyDisplay : MonoBehaviour
{

    Text t;
    int offset;
    int step
;

    /// <summary>
    /// Static, so it is shared by every MoneyDisplay and reset to -1 by whichever instance wakes
    /// last.
    /// </summary>
    public static int SizeMode;
    int AlphaMode
= 0;
    int TextSizeRegular = 42;
    int TextSizeBigger = 48;

    void Awake()
    {
        SizeMode
= -1;
        t = GetComponent<Text>();
    }

    void FixedUpdate()
    {
        float score = Platformer3D.player_money;
        string _score = score.ToString();
        t.text = MainScr.PadZeroes(_score, 0) + " ml";
        if (SizeMode
== 1)
        {
            // The step is ceil(60 × deltaTime), for example 2 when deltaTime is 0.02, giving 42,
            // 44, 46, 48. Mode 2 starts only when the size lands exactly on 48.
            if (t.fontSize < TextSizeBigger)
            {
                t.fontSize += (int)Mathf.Ceil(60 * Time.deltaTime);
            }
            else if (t.fontSize == TextSizeBigger)
            {
                SizeMode
= 2;
            }
        }
        else if (SizeMode
== 2)
        {
            if (t.fontSize > TextSizeRegular)
            {
                t.fontSize -= (int)Mathf.Ceil(60 * Time.deltaTime);
            }
        }
    }
}
