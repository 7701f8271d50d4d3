using UnityEngine;

public class SlugSlimeAttack : MonoBehaviour {
    public Vector3 playerPos;
    public Vector3 power;
    public float powerReducer;
    bool active = true;

    Vector3 moveDirection;
    float gravity;

    public GameObject target;

    // Use this for initialization
    void Start() {
        Vector3 distance = transform.position - playerPos;
        distance.y = 0f;
        // playerPos must be set before Start runs; this call also turns the projectile to face it.
        power = calculateBestThrowSpeed(transform.position, playerPos, 1f);
        power *= powerReducer;
    }

    void OnTriggerEnter(Collider other) {                                       //when the player enters the trigger the spell will turn off
        if (other.GetComponent<PlayerScr>()) {
            active = false;
        }
    }

    Vector3 calculateBestThrowSpeed(Vector3 origin, Vector3 target, float timeToTarget) {
        // calculate vectors
        Vector3 toTarget = target - origin;
        Vector3 toTargetXZ = toTarget;
        toTargetXZ.y = 0;

        // calculate xz and y
        float y = toTarget.y;
        float xz = toTargetXZ.magnitude;

        // calculate starting speeds for xz and y. Physics formula deltaX = v0 * t + 1/2 * a * t * t
        float t = timeToTarget;
        // Solves y = v0*t - g*t*t/2 for v0; with gravity 9.81, a target 2 units up and t = 1, v0y
        // = 2 + 4.905 = 6.905.
        float v0y = y / t + 0.5f * Physics.gravity.magnitude * t;
        float v0xz = xz / t;

        // create result vector for calculated starting speeds.
        Vector3 result = new Vector3(v0xz, v0y, v0xz);

        // rotate him to face the target.
        transform.forward = toTargetXZ.normalized;

        return result;
    }

    void FixedUpdate() {
        gravity = 0.0025f;
        if (MainScr.isGlobalPaused() == false && active == true) {
            // power.x and power.z hold the same horizontal speed; forward's components split it
            // along the facing.
            moveDirection.x += power.x * transform.forward.x * Time.deltaTime * 60;
            moveDirection.y += (power.y - gravity) * Time.deltaTime * 60;
            moveDirection.z += power.z * transform.forward.z * Time.deltaTime * 60;

            transform.position = transform.position + moveDirection;

            // At a deltaTime of 0.02, about 76% of power remains each step.
            power = Vector3.Lerp(power, Vector3.zero, 12 * Time.deltaTime);
        }
    }
}
