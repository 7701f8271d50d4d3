/*
 * Drives a particle system by area and distance. It plays while MainScr.currentArea equals
 * nativeArea; with AutoDeactivation it is otherwise cleared and stopped, and with
 * DestroyWhenDeactivated the object is destroyed once stopped. Distance checks against
 * Platformer3D's position run about once a second.
 */
using UnityEngine;

public class ParticleSysController : MonoBehaviour {
    public int mode = -1; // 1 = Active; 0 = Deactive
    public int nativeArea = -1;
    private ParticleSystem ps;
    public bool DeactivateOnDistance = false;
    private Vector3 _pos;
    public float DistanceDeactivation = 40;

    public bool AutoDeactivation = true;
    public bool DestroyWhenDeactivated = true;
    private float step;

    void Awake () {
        // _pos is captured once in Awake, so the distance check measures from where the object
        // started.
        _pos = transform.position;
        ps = GetComponent<ParticleSystem> ();
    }

    void FixedUpdate () {
        step += 60 * Time.deltaTime;
        if (step > 60) {
            if (DeactivateOnDistance) {
                Vector3 playPos = _pos - Platformer3D.Platformer3DCurrentPos;
                playPos.z = 0;
                // Comparing squared lengths avoids a square root, and zeroing z leaves only x and
                // y distance, so 40 units compares as 1600.
                if (playPos.sqrMagnitude > DistanceDeactivation * DistanceDeactivation) {
                    ps.Clear ();
                    ps.Stop ();
                } else {
                    ps.Play ();
                }
            }
            step = 0;
        }
        if (nativeArea != MainScr.currentArea) {
            mode = 0;
        } else {
            if (mode != 1) {
                mode = 1;
                ps.Play ();
            }
        }

        if (AutoDeactivation) {
            if (mode == 0) {
                ps.Clear ();
                ps.Stop ();
            }
            if (ps.isStopped && DestroyWhenDeactivated) {
                Destroy (gameObject);
            }
        }
    }
}
