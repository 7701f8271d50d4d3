/*
 * Registers itself as MainScr.NPCDevoirObj, records its start position, then deactivates itself.
 */
using UnityEngine;

public class DevoirNPCProperties : BaseNPCProperties {

  private void Start() {
    _transform = transform;
    MainScr.NPCDevoirObj = transform.gameObject;
    initPos = transform.position;
    transform.gameObject.SetActive(false);
  }
}
