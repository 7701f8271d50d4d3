/*
 * Keeps the object at the main camera's x and y plus FollowOffset, at the fixed depth Depth. It
 * does this every unpaused tick, or only when step passes followFrequency if that is above 0.
 */
using UnityEngine;

public class ParticleFollowCamera : MonoBehaviour {
    private Camera reference;
    private Vector3 initScale;
    private float zoom;

    public Vector3 FollowOffset;
    public int followFrequency = 0;
    private float step;

    public float Depth = -113;

    void Awake () {
        initScale = transform.localScale;
        reference = MainScr.MainCameraObj;
    }

    void Follow () {
        transform.position = new Vector3 (reference.transform.position.x + FollowOffset.x, reference.transform.position.y + FollowOffset.y, Depth);
    }

    void FixedUpdate () {
        if (!MainScr.isGlobalPaused ()) {
            if (reference == null) {
                reference = MainScr.MainCameraObj;
            }
            step += 60 * Time.deltaTime;

            if (followFrequency == 0) {
                Follow ();
            } else if (step > followFrequency) {
                Follow ();
                step = 0;
            }
        }
    }
}
