using UnityEngine;

/// <summary>
/// Camera rig state shared by the game: the follow target, the lock-on target and the screen shake
/// counters, which CameraScript2D turns into the actual shake. The component itself only moves the
/// rig while no enabled CameraScript2D on the same object does (3D cutscenes switch that one off):
/// it then follows cameraTarget, leans toward a locked-on target and shakes on its own.
/// </summary>
public class CameraScript : MonoBehaviour
{
    public static GameObject cameraTarget;
    public static bool FollowPlayer = true;
    public static GameObject lockOnTarget;
    /// <summary>
    /// How far a lock-on may pull the view away from cameraTarget.
    /// </summary>
    public static float maxDistance = 4f;

    /// <summary>
    /// Remaining shake per axis in 60ths of a second; counted down each step.
    /// </summary>
    public static Vector2 sys_screen_shake;
    public static Vector2 sys_screen_shake_init;
    /// <summary>
    /// Type 0 (default) divides the random shake by this, type 1 (balanced) multiplies by it, and
    /// types 2 and 3 (vertical oscillation) use it as the amplitude.
    /// </summary>
    public static float sys_screen_shake_multiplier = 1f;
    public static float sys_screen_shake_interval = 30f;
    public static int sys_screen_shake_type;
    private static float shakeAmplitude;

    public float followSpeed = 0.1f;
    private CameraScript2D camera2D;
    private Vector3 anchor;

    public static bool isLockedOn()
    {
        return lockOnTarget != null && lockOnTarget.activeInHierarchy;
    }

    /// <summary>
    /// Shakes both axes for duration 60ths of a second; intensity 100 moves the view up to 2 units.
    /// </summary>
    public static void shakeScreen(float duration, float intensity, int type = 0, float interval = 30f)
    {
        SetShake(new Vector2(duration, duration), intensity, type == 1 ? 1 : 0, interval);
    }

    /// <summary>
    /// Vertical oscillation with a period of 2 * interval; type 0 starts downward, 1 upward.
    /// </summary>
    public static void VerticalshakeScreen(float duration, float intensity, int type = 0, float interval = 30f)
    {
        SetShake(new Vector2(0f, duration), intensity, type == 1 ? 3 : 2, interval);
    }

    public static void resetScreenShake()
    {
        sys_screen_shake = Vector2.zero;
        sys_screen_shake_init = Vector2.zero;
        sys_screen_shake_multiplier = 1f;
        sys_screen_shake_interval = 30f;
        sys_screen_shake_type = 0;
        shakeAmplitude = 0f;
    }

    static void SetShake(Vector2 frames, float intensity, int type, float interval)
    {
        float amp = Mathf.Max(intensity, 0.01f) / 100f;
        shakeAmplitude = amp;
        sys_screen_shake = frames;
        sys_screen_shake_init = frames;
        sys_screen_shake_type = type;
        sys_screen_shake_interval = Mathf.Max(interval, 1f);
        // Every type peaks near 2 * amp with the formulas CameraScript2D applies.
        sys_screen_shake_multiplier = type == 0 ? 1f / amp : (type == 1 ? amp : 2f * amp);
    }

    void Awake()
    {
        camera2D = GetComponent<CameraScript2D>();
        anchor = transform.position;
    }

    public void setTarget(GameObject target, bool immediate = false)
    {
        cameraTarget = target;
        if (immediate && Drives() && target != null)
        {
            anchor = Goal();
            transform.position = anchor;
        }
    }

    bool Drives()
    {
        return camera2D == null || !camera2D.enabled;
    }

    Vector3 Goal()
    {
        Vector3 p = cameraTarget.transform.position;
        if (isLockedOn())
        {
            // Centre between the two, but never further than maxDistance from the target.
            Vector3 lean = (lockOnTarget.transform.position - p) * 0.5f;
            lean.z = 0f;
            p += Vector3.ClampMagnitude(lean, maxDistance);
        }
        return new Vector3(p.x, p.y, transform.position.z);
    }

    void LateUpdate()
    {
        if (!Drives())
        {
            anchor = transform.position;
            return;
        }
        if (FollowPlayer && cameraTarget != null)
            anchor = Vector3.Lerp(anchor, Goal(), Mathf.Min(1f, followSpeed * 60f * Time.deltaTime));
        Vector3 shake = Vector3.zero;
        if ((sys_screen_shake.x > 0f || sys_screen_shake.y > 0f) && MainScr.screenShake > 0)
        {
            shake.x = Random.Range(-2f, 2f) * shakeAmplitude * Mathf.Min(1f, sys_screen_shake.x);
            shake.y = Random.Range(-2f, 2f) * shakeAmplitude * Mathf.Min(1f, sys_screen_shake.y);
        }
        sys_screen_shake.x = Mathf.MoveTowards(sys_screen_shake.x, 0f, 60f * Time.deltaTime);
        sys_screen_shake.y = Mathf.MoveTowards(sys_screen_shake.y, 0f, 60f * Time.deltaTime);
        transform.position = anchor + shake;
    }
}
