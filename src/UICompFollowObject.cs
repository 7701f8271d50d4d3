/*
 * Keeps a UI element over a world object by converting the target's position plus offset into a
 * position in the parent's rect, using the orthographic main camera from MainScr. Awake caches
 * both RectTransforms, and Update then calls UpdatePos every frame.
 */
using UnityEngine;

public class UICompFollowObject : MonoBehaviour {
    RectTransform parentRectTransform;
    RectTransform rectTransform;
    Vector2 rectDelta;

    public Vector2 offset;

    public GameObject target;

    void Awake () {
        parentRectTransform = transform.parent.GetComponent<RectTransform> ();
        rectTransform = GetComponent<RectTransform> ();
        rectDelta = rectTransform.sizeDelta;
    }
    void Update () {
        UpdatePos ();
    }

    public void UpdatePos () {
        if (target != null && parentRectTransform != null) {
            rectTransform.anchoredPosition = WorldSpaceToScreenSpace (parentRectTransform.rect, (Vector2) target.transform.position + offset);
        }
    }

    Vector2 WorldSpaceToScreenSpace (Rect parentRect, Vector2 worldSpace) {
        //主摄像机大小，分辨率(宽高)
        Vector2 resolution = new Vector2 (parentRect.width, parentRect.height);

        //主摄像机大小
        float size = MainScr.MainCameraObj.orthographicSize;
        float sizeY = size;
        float sizeX = size * resolution.x / resolution.y;

        //最终瞄点
        Vector2 pos;

        //横坐标
        pos.x = worldSpace.x - MainScr.MainCameraObj.transform.position.x;
        // sizeX is half the visible world width, so this maps world units to parent pixels,
        // measured from the camera centre. For example, a 1920x1080 parent with size 5 gives sizeX
        // ≈ 8.89, and a point 1 unit right of the camera lands at x ≈ 108.
        pos.x = pos.x * resolution.x / (sizeX * 2);
        //纵坐标
        pos.y = worldSpace.y - MainScr.MainCameraObj.transform.position.y;
        pos.y = pos.y * resolution.y / (sizeY * 2);
        return pos;

    }
}
