/*
 * On its first physics step, shows Particles if the first child is active, then disables itself.
 */
using UnityEngine;

public class InkWall : MonoBehaviour {
    public GameObject Particles;

    void FixedUpdate () {
        if (transform.GetChild(0).transform.gameObject.activeSelf) Particles.transform.gameObject.SetActive(true);
        enabled = false;
    }
}
