using UnityEngine;

/// <summary>
/// Credits roll. Setting active fades the group in and scrolls content upward at speed units per
/// second; once it has passed its own height plus the view, active clears, the group fades out
/// and the content returns to its start.
/// </summary>
public class StaffRoll : MonoBehaviour
{
    public static bool active;

    public RectTransform content;
    public float speed = 60f;
    public float viewHeight = 720f;
    private CanvasGroup canvasGroup;
    private Vector2 origin;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
        origin = content.anchoredPosition;
    }

    void Update()
    {
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, active ? 1f : 0f, 1.5f * Time.deltaTime);
        if (active)
        {
            Vector2 p = content.anchoredPosition;
            p.y += speed * Time.deltaTime;
            content.anchoredPosition = p;
            if (p.y - origin.y > content.rect.height + viewHeight)
                active = false;
        }
        else if (canvasGroup.alpha == 0f)
        {
            content.anchoredPosition = origin;
        }
    }
}
