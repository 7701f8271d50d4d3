/*
 * Slides this UI element from its start position toward origin plus targetOffset while selected is
 * true, and back when it is false. state moves at speed per second, so the default 8 takes 0.125
 * seconds, and is eased for the position. With useCanvasGroup, alpha follows state from minAlpha
 * up to 1, unless canvasGroupOverride is 1, which holds it at minAlpha. origin is captured once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSelectState : MonoBehaviour
{
    public bool selected = false;
    public Vector3 targetOffset;
    public bool useCanvasGroup = false;
    public int canvasGroupOverride = 0;
    private CanvasGroup cg;
    private UnityEngine.UI.Text textComp;
    private RectTransform rectTransform;

    private Vector3 origin;

    private float state;
    public float speed = 8.0f;
    public float minAlpha = 0.25f;

    // Use this for initialization
    void Start()
    {
        textComp = GetComponent<UnityEngine.UI.Text>();
        rectTransform = GetComponent<RectTransform>();

        cg = GetComponent<CanvasGroup>();

        origin = rectTransform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        state = Mathf.MoveTowards(state, selected ? 1 : 0, Time.deltaTime * speed);
        // The offset is eased with cubic ease-out, while alpha below uses the uneased state.
        rectTransform.localPosition = Vector3.Lerp(origin, origin + targetOffset, Tween.CubicEaseOut(state, 0, 1.0f, 1.0f));
        if (useCanvasGroup == true && cg != null)
        {
            if (canvasGroupOverride == 1)
            {
                cg.alpha = minAlpha;
            }
            else
            {
                cg.alpha = Mathf.Lerp(minAlpha, 1.0f, state);
            }
        }
    }
}
