/*
 * Registers itself as MainScr.NPCPoemeObj, stores its start position, then deactivates itself.
 */
using UnityEngine;
using SimpleJSON;
public class PoemeNPCProperties : BaseNPCProperties
{
    void Start()
    {
        _transform = transform;
        MainScr.NPCPoemeObj = transform.gameObject;

        initPos = transform.position;
        gameObject.SetActive(false);
    }
}
