using UnityEngine;

/// <summary>
/// Boss health bar. A boss sets BossEnemyComponent and active when its fight starts and clears both
/// when it ends. The fill shows hp / max_hp at once, the trail catches up slowly, and offset (set by
/// hits) shakes the bar for a moment.
/// </summary>
public class BossHPBarScr : MonoBehaviour
{
    public static CommonEnemy BossEnemyComponent;
    public static bool active;
    public static float offset;

    public RectTransform fill;
    public RectTransform trail;
    private CanvasGroup canvasGroup;
    private Vector3 origin;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
        origin = transform.localPosition;
    }

    void FixedUpdate()
    {
        bool shown = active && BossEnemyComponent != null;
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, shown ? 1f : 0f, 0.05f * 60f * Time.deltaTime);
        if (BossEnemyComponent != null && BossEnemyComponent.max_hp > 0f)
        {
            float ratio = Mathf.Clamp01(BossEnemyComponent.hp / BossEnemyComponent.max_hp);
            if (fill)
                fill.localScale = new Vector3(ratio, 1f, 1f);
            if (trail)
            {
                // The trail falls 0.15 of the bar per second and jumps up at once on healing.
                float t = Mathf.Max(ratio, Mathf.MoveTowards(trail.localScale.x, ratio, 0.15f * Time.deltaTime));
                trail.localScale = new Vector3(t, 1f, 1f);
            }
        }
        // offset counts down by 0.1 per 60th of a second; the bar jitters by up to 2 units per point.
        offset = Mathf.MoveTowards(offset, 0f, 0.1f * 60f * Time.deltaTime);
        transform.localPosition = origin + new Vector3(Random.Range(-2f, 2f) * offset, Random.Range(-2f, 2f) * offset, 0f);
    }
}
