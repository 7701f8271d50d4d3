/*
 * Floating text label on a UI canvas that tracks a world position, pops in from a stretched scale,
 * rises while appearing and disappearing, fades out, then destroys itself. Its public fields are
 * set before Start runs; Start applies the text, colours and a random offset, and Update
 * repositions the label every frame and advances a timer that does not depend on frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFx : MonoBehaviour {
	public GameObject targetObj;
    public Vector3 targetPos;
    public bool followTargetObj;
    private Vector3 targetOffset = Vector3.zero;
    private Vector2 viewPos;
    public string text = string.Empty;
    private Vector2 offset;
    public Vector2 spread = new Vector2(16f, 0);
    private Text textComp;
    public Color color;
    public Color outline;
    public RectTransform canvasRect;

    private RectTransform currentRect;

    private float timer = 0f;
    public float timerMax = 90f;
    private float timerPadding = 15f;

    private Vector2 scale = new Vector2(20f, 0f);

	// Use this for initialization
	void Start () {
        currentRect = GetComponent<RectTransform>();
        textComp = GetComponent<Text>();
        textComp.text = text;
        textComp.color = color;
        GetComponent<Outline>().effectColor = outline;

        // The offset is picked once per label, within plus or minus spread, so several labels at
        // one point don't stack exactly.
        offset = new Vector2(UnityEngine.Random.Range(-spread.x, spread.x), UnityEngine.Random.Range(-spread.y, spread.y));

        if (followTargetObj && targetObj != null)
        {
            // Kept so a followed object can move while the label holds the same spot relative to
            // it.
            targetOffset = targetPos - targetObj.transform.position; 
        }

        UpdateUIPosition();
    }
	
	// Update is called once per frame
	void Update () {

        UpdateUIPosition();

        if (!MainScr.GameHUDObj.activeSelf || DebugMapSelector.loading)
        {
            Destroy(this.gameObject);
            return;
        } else
        {
                // timer counts in 60ths of a second, so with timerMax 90 and padding 15 the label
                // climbs 4 units per tick during its first and last quarter second.
                if (timer < timerPadding || timer >= timerMax - timerPadding)
                {
                    offset.y += Time.deltaTime * 60.0f * 4f;
                    if (timer >= timerMax - timerPadding)
                    {
                        // Alpha is the remaining time over the padding: at timer 82.5 of 90 it is
                        // 7.5 / 15 = 0.5.
                        textComp.color = MainScr.SetColorAlpha(textComp.color, (timerMax - timer) / (timerMax - (timerMax - timerPadding)));
                    }
                }

            if (timer >= timerMax)
            {
                Destroy(this.gameObject);
            }
            timer += Time.deltaTime * 60f;
        }
    }

    void UpdateUIPosition()
    {
        // Scale starts at (20, 0) and eases toward 1. At 60 fps each step covers a third of the
        // gap, so the first frame gives about (13.7, 0.33), a short squash pop.
        scale.x = Mathf.Lerp(scale.x, 1f, Time.deltaTime * 20f);
        scale.y = Mathf.Lerp(scale.y, 1f, Time.deltaTime * 20f);
        currentRect.localScale = new Vector3(scale.x, scale.y, 1.0f);


        if (followTargetObj && targetObj)
        {
            targetPos = targetObj.transform.position + targetOffset;
        }
        viewPos = (Vector2)MainScr.MainCameraObj.WorldToViewportPoint(targetPos);
        // Maps viewport 0..1 to canvas units measured from the canvas centre: viewport (1, 1) on a
        // 1920 by 1080 canvas gives (960, 540).
        Vector2 proportionalPos = new Vector2(viewPos.x * canvasRect.sizeDelta.x - (canvasRect.sizeDelta.x * 0.5f), viewPos.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);
        currentRect.anchoredPosition = proportionalPos +offset;
    }
}
