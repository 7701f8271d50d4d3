/*
 * Shows or hides this object's renderer from entry 102 of GameData.current.MomoEvent, checked in
 * Start and again on every fixed step.
 */
using UnityEngine;

public class AmeliaHornManager : MonoBehaviour
{
    private Renderer r;

    public bool OnlyBeforeCeremony;

    public bool OnlyAfterCeremony;

    private void Start()
    {
        r = GetComponent<Renderer>();
        UpdateRendering();
    }

    private void UpdateRendering()
    {
        // With both flags set, the after-ceremony check runs second and decides; any value other
        // than 0 or 1 hides the renderer under either flag, and with neither flag set the renderer
        // is left as it is.
        if (OnlyBeforeCeremony)
        {
            if (GameData.current.MomoEvent[102] == 0)
            {
                r.enabled = true;
            }
            else
            {
                r.enabled = false;
            }
        }
        if (OnlyAfterCeremony)
        {
            if (GameData.current.MomoEvent[102] == 1)
            {
                r.enabled = true;
            }
            else
            {
                r.enabled = false;
            }
        }
    }

    private void FixedUpdate()
    {
        UpdateRendering();
    }
}
