/*
 * Shows its object only once: it removes it when flag 217 is set, then sets the flag.
 */
using UnityEngine;

public class ForestFlash : MonoBehaviour
{
    void Start()
    {
        if (GameData.current.MomoEvent[217] == 1)
        {
            Destroy(transform.gameObject);
        }
        GameData.SetFlag(217, 1);
    }
}
