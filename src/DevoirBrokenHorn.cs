/*
 * Launches a detached piece once at start, using a randomized impulse and spin taken from
 * DevoirObj's axes. Once its rigidbody falls asleep during an unpaused physics step, it freezes
 * the piece by making it kinematic and turning its collider off.
 */
using UnityEngine;

public class DevoirBrokenHorn : MonoBehaviour {
  public GameObject DevoirObj;
  Rigidbody rb;

  private void Start() {
    rb = GetComponent<Rigidbody>();
    transform.parent = null;
    float explosionForce = 5;
    float randomY = Random.Range(-0.25f, 0.25f);
    Vector3 randomDir = DevoirObj.transform.right * randomY;
    Vector3 upDir = DevoirObj.transform.up * 5;
    // The backward push is 2.5 to 5 along DevoirObj's forward axis, plus a fixed 5 upward and at
    // most 0.25 sideways.
    Vector3 forwardDir = DevoirObj.transform.forward * Random.Range(explosionForce / 2, explosionForce) * -1;
    Vector3 finalDir = forwardDir + upDir + randomDir;
    GetComponent<Rigidbody>().AddForce(finalDir, ForceMode.Impulse);
    GetComponent<Rigidbody>().AddTorque(DevoirObj.transform.right * 10, ForceMode.Impulse);
  }

  private void FixedUpdate() {
    if (!MainScr.isGlobalPaused()) {
      if (rb.IsSleeping()) {
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<BoxCollider>().enabled = false;
      }
    }
  }
}
