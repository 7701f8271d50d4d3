/*
 * Keeps this object's renderer enabled only while entry 275 of GameData.current.MomoEvent equals
 * 1, checked in Start and again on every fixed step.
 */
using UnityEngine;

public class AmeliaMeshManager : MonoBehaviour
{
    private Renderer r;

    private void Start()
    {
        r = GetComponent<Renderer>();
        UpdateRendering();
    }

    private void UpdateRendering()
    {
        if (GameData.current.MomoEvent[275] == 1)
        {
            r.enabled = true;
        }
        else
        {
            r.enabled = false;
        }
    }

    private void FixedUpdate()
    {
        UpdateRendering();
    }
}
