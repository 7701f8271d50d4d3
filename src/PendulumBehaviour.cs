using UnityEngine;

/// <summary>
/// The pendulum swing uses the Euler-Cromer method to work out each step.
/// </summary>
public class PendulumBehaviour : MonoBehaviour
{
    // Pendulum Object
    public GameObject pendulumObject;

    // Chain Objects
    public GameObject chainPrefab;
    public int chainLinks;
    private GameObject[] chains;

    // Chain Properties
    public float chainDistance = 0.5f;
    public float chainMinLerp = 3;
    public float chainMaxLerp = 15;
    public float length = 1.0f;
    public float gravity = 9.0f;
    public bool rotatePendulum = true;

    // Stores delayed angles
    private float[] delayedAngles;

    // Pendulum properties (Public for debug)
    public float degree;
    public float velocity;
    private float angle;
    private float theta_k;  // Angle at time k in radians
    private float omega_k;  // Angular velocity at time k in radians/s
    private float omega_k1; // Angular velocity at time k+1 in radians/s
    private float theta_k1; // Angle at time k+1 in radians

    // Stores Vector position when generating to save on CPU
    private Vector3 p;

    /// <summary>
    /// The starting angle and speed are read only here, so changing degree or velocity later has no
    /// effect on the swing.
    /// </summary>
    void Awake()
    {
        p = Vector3.zero;
        angle = DegreesToRadians(degree);
        omega_k1 = velocity;
        theta_k1 = angle;

        // Chains
        chains = new GameObject[chainLinks];
        delayedAngles = new float[chainLinks];
        for (int i = 0; i < chainLinks; i++) {
            chains[i] = Instantiate<GameObject>(chainPrefab, this.transform, false);
            // Every link starts at the bob's angle so the chain does not snap into place on the
            // first frame.
            delayedAngles[i] = angle;
        }
    }

    // Do pendulum logic
    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused()) {
            EulerCromer();
            PolarToCartesian();
            RotateWithMotion(this.transform);
        }
    }

    // Used to calculate the next time step, much better approach than original Euler method
    void EulerCromer()
    {
        omega_k = omega_k1;
        theta_k = theta_k1;

        // This is the small-angle form, using theta instead of sin(theta). The new omega is used
        // to advance theta, which keeps the energy from drifting.
        omega_k1 = omega_k - (gravity / length) * (theta_k) * Time.deltaTime;
        theta_k1 = theta_k + (omega_k1) * Time.deltaTime;
    }

    // Place position in local space (has issues in world space with camera moving)
    void PolarToCartesian()
    {
        p.x = length * Mathf.Sin(theta_k1);
        p.y = -length * Mathf.Cos(theta_k1);
        p.z = 0;
        pendulumObject.transform.localPosition = p;

        // Sift through chains and...
        for (int i = 0; i < chainLinks; i++) {

            // Calculate lerp values and add delay
            float delayAmount = Mathf.Lerp(chainMinLerp, chainMaxLerp, (float)(i + 1) / chainLinks);
            // The last link follows the bob directly, and each earlier link follows the link after
            // it. This makes the delay grow link by link toward index 0.
            if (i == chainLinks - 1) {
                delayedAngles[i] = Mathf.Lerp(delayedAngles[i], theta_k1, Time.deltaTime * delayAmount);
            }
            else {
                delayedAngles[i] = Mathf.Lerp(delayedAngles[i], delayedAngles[i + 1], Time.deltaTime * delayAmount);
            }
            float theta_delayed = delayedAngles[i];

            // Set position based on delay
            p.x = (i + 1) * chainDistance * Mathf.Sin(theta_delayed);
            p.y = -(i + 1) * chainDistance * Mathf.Cos(theta_delayed);
            p.z = 0;
            chains[i].transform.localPosition = p;
        }
    }

    float RadiansToDegrees(float r)
    {
        return r * 180 / Mathf.PI;
    }

    float DegreesToRadians(float d)
    {
        return d * (Mathf.PI / 180);
    }

    // Give rotation from motion
    void RotateWithMotion(Transform t)
    {
        // Only the z axis is overwritten, and the bob is tilted opposite to theta so it faces
        // along the swing.
        if (rotatePendulum) {
            Vector3 v = pendulumObject.transform.localRotation.eulerAngles;
            v.z = RadiansToDegrees(-theta_k1);
            pendulumObject.transform.localRotation = Quaternion.Euler(v);
        }
    }
}
