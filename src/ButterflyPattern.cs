using UnityEngine;

/// <summary>
/// A butterfly that shows up around the player after a long idle: while active its renderers are on
/// and it flutters along a figure eight around its resting spot; phase staggers several of them.
/// </summary>
public class ButterflyPattern : MonoBehaviour
{
    public bool active;
    public Vector2 radius = new Vector2(0.6f, 0.3f);
    /// <summary>
    /// Radians per second along the path.
    /// </summary>
    public float speed = 1.5f;
    public float phase;

    private Vector3 origin;
    private Renderer[] renderers;
    private float t;
    private bool shown = true;

    void Awake()
    {
        origin = transform.localPosition;
        renderers = GetComponentsInChildren<Renderer>(true);
        Show(false);
    }

    void Update()
    {
        if (active != shown)
        {
            Show(active);
            t = 0f;
        }
        if (!active)
            return;
        t += speed * Time.deltaTime;
        float a = t + phase;
        Vector3 p = origin + new Vector3(Mathf.Sin(a) * radius.x, Mathf.Sin(a * 2f) * radius.y, 0f);
        // Faces the way it flies.
        float dir = Mathf.Cos(a) >= 0f ? 1f : -1f;
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(Mathf.Abs(s.x) * dir, s.y, s.z);
        transform.localPosition = p;
    }

    void Show(bool v)
    {
        shown = v;
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].enabled = v;
        if (!v)
            transform.localPosition = origin;
    }
}
