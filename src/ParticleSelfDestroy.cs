/*
 * Destroys its object once the particle system stops, or once unpaused time exceeds the system's
 * duration. time mirrors ps.time for inspection.
 */
using UnityEngine;

public class ParticleSelfDestroy : MonoBehaviour {
    private ParticleSystem ps;
    public float time;
    public float step;

    // Use this for initialization
    void Awake () {
        ps = GetComponent<ParticleSystem> ();
    }

    void FixedUpdate () {
        if (!MainScr.isGlobalPaused ()) {
            step += 1 * Time.deltaTime;
            time = ps.time;
            if (step > ps.duration || ps.isStopped) {
                Destroy (gameObject);
            }
        }
    }
}
