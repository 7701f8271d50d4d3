/*
 * Works like MenuSelectState, but is timed by the inherited deltaTime from
 * TimeScaleIndependentUpdate and uses a fixed minimum alpha of 0.25. The element slides from
 * origin toward origin plus targetOffset as state moves toward 1 while selected, and back
 * otherwise. state is public so other code can read or set it. Reset clears the selection and
 * applies the resting pose and alpha at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSelectStateTSI : TimeScaleIndependentUpdate
{
    public bool selected = false;
    public Vector3 targetOffset;
    public bool useCanvasGroup = false;
    public int canvasGroupOverride = 0;
    private CanvasGroup cg;
    private UnityEngine.UI.Text textComp;
    private RectTransform rectTransform;

    private Vector3 origin;

    public float state = 0.0f;
    public float speed = 8.0f;

    // Use this for initialization
    void Start()
    {
        textComp = GetComponent<UnityEngine.UI.Text>();
        rectTransform = GetComponent<RectTransform>();

        cg = GetComponent<CanvasGroup>();

        origin = rectTransform.localPosition;
    }

    protected override void Update ()
    {
        base.Update();
        // Example: speed 8 and deltaTime 0.02 add 0.16 per frame, so a full slide takes seven
        // frames.
        state = Mathf.MoveTowards(state, selected ? 1 : 0, deltaTime * speed);
        rectTransform.localPosition = Vector3.Lerp(origin, origin + targetOffset, Tween.CubicEaseOut(state, 0, 1.0f, 1.0f));
        if (useCanvasGroup == true && cg != null)
        {
            if (canvasGroupOverride == 1)
            {
                cg.alpha = 0.25f;
            }
            else
            {
                cg.alpha = Mathf.Lerp(0.25f, 1.0f, state);
            }
        }
    }

    public void Reset()
    {
        // rectTransform is set in Start, so a Reset before Start does nothing, and that includes
        // leaving selected untouched.
        if (rectTransform)
        {
            selected = false;
            state = 0.0f;

            // Applies the rest pose at once, so no frame shows the old offset before Update runs.
            rectTransform.localPosition = Vector3.Lerp(origin, origin + targetOffset, Tween.CubicEaseOut(state, 0, 1.0f, 1.0f));
            if (useCanvasGroup == true && cg != null)
            {
                if (canvasGroupOverride == 1)
                {
                    cg.alpha = 0.25f;
                }
                else
                {
                    cg.alpha = Mathf.Lerp(0.25f, 1.0f, state);
                }
            }
        }
    }
}
