/*
 * Registers this object as MainScr.NPCLisObj, stores its start position, then deactivates it.
 */
using UnityEngine;

public class LisNPCProperties : BaseNPCProperties {

    void Start() {
        _transform = transform;
        MainScr.NPCLisObj = transform.gameObject;
        initPos = transform.position;
        transform.gameObject.SetActive(false);
    }
}
