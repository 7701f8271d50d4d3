/*
 * Registers this object as MainScr.NPCPinObj, records its starting position, then hides it.
 */
using UnityEngine;

public class PinNPCProperties : BaseNPCProperties
{
    void Start()
    {
        _transform = transform;

        MainScr.NPCPinObj = transform.gameObject;
        initPos = transform.position;

        transform.gameObject.SetActive(false);
    }
}
