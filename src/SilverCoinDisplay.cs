/*
 * Writes GameData.current.MomoEvent[81] into the Text every fixed step, and plays a font-size
 * pulse when SizeMode is set to 1 from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class SilverCoinDisplay : MonoBehaviour
{
    Text t;
    int offset;
    int step;
    public static int SizeMode;
    int AlphaMode;

    int TextSizeRegular = 42;
    int TextSizeBigger = 48;

    private void Awake()
    {
        // SizeMode is static, so it is shared by every instance and reset to -1 (idle) whenever
        // one wakes.
        SizeMode = -1;
        t = GetComponent<Text>();
    }

    private void FixedUpdate()
    {
        float showamount = GameData.current.MomoEvent[81];
        string newshowamount = showamount.ToString();
        t.text = MainScr.PadZeroes(newshowamount, 0);

        if(SizeMode == 1)
        {
            if(t.fontSize < TextSizeBigger)
            {
                // At a 0.02 s step, Ceil(1.2) gives 2 points per tick (42, 44, 46, 48); mode 2
                // then shrinks the font back to 42 the same way.
                t.fontSize += (int)Mathf.Ceil(60 * Time.deltaTime);
            }
            else if(t.fontSize == TextSizeBigger)
            {
                SizeMode = 2;
            }
        }
        else if(SizeMode == 2)
        {
            if(t.fontSize > TextSizeRegular)
            {
                t.fontSize -= (int)Mathf.Ceil(60 * Time.deltaTime);
            }
        }
    }
}
