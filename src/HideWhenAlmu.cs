/*
 * Shows this object's renderer only while the player's PlayerChar is 0 and hides it for any other
 * value, checking once per frame.
 */
using UnityEngine;

public class HideWhenAlmu : MonoBehaviour
{
    Renderer r;
    Platformer3D p3d;

    void Start()
    {
        r = GetComponent<Renderer>();
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
    }

    void Update()
    {
        if (p3d.PlayerChar == 0)
        {
            // The renderer is toggled only when its state must change.
            if (!r.enabled) r.enabled = true;
        }
        else
        {
            if (r.enabled) r.enabled = false;
        }
    }
}
