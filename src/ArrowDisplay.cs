/*
 * Each physics tick, writes Platformer3D.player_sp into its Text, passing width 2 to
 * MainScr.PadZeroes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowDisplay : MonoBehaviour
{
    private Text t;
    private int offset;
    private int step;
    private int AlphaMode;

    void Awake()
    {
        t = GetComponent<Text>();
    }

    void FixedUpdate()
    {
        float a = Platformer3D.player_sp;
        string s = a.ToString();
        t.text = MainScr.PadZeroes(s, 2);
    }
}
