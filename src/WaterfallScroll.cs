/*
 * Scrolls the renderer's main texture vertically on each unpaused physics tick, by offsetMovSpeed
 * per sixtieth of a second.
 */
using UnityEngine;

/// <summary>
/// Move the mtrl offset continuously.
/// </summary>
public class WaterfallScroll : MonoBehaviour
{
    public float offsetMovSpeed;
    float offset;
    Renderer r;
    void Start()
    {
        r = GetComponent<Renderer>();
    }

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            offset += 60 * Time.deltaTime * offsetMovSpeed;

            // Reading material gives this renderer its own material copy.
            r.material.mainTextureOffset = new Vector2(
             0,
             offset
              );
        }
    }
}
