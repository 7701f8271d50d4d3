/*
 * Stores whether a secret was found; SetFound writes it, Found reads it.
 */
using UnityEngine;

public class Secret : MonoBehaviour
{
    bool found = false;

    public void SetFound(bool f)
    {
        found = f;
    }

    public bool Found
    {
        get
        {
            return found;
        }
    }
}
