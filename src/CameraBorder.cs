using UnityEngine;

/// <summary>
/// Four blank walls kept just outside the room's camera boundary box, so that a shaking camera
/// shows them instead of what lies beyond the room. CameraScript2D calls UpdateBorderPos every
/// step after moving the camera.
/// </summary>
public class CameraBorder : MonoBehaviour
{
    public Transform left;
    public Transform right;
    public Transform top;
    public Transform bottom;
    public float thickness = 8f;

    public void UpdateBorderPos()
    {
        if (MainScr.CameraBoundary == null)
            return;
        Transform b = MainScr.CameraBoundary.transform;
        Vector2 c = b.position;
        Vector2 h = b.localScale * 0.5f;
        float t = thickness * 0.5f;
        Place(left, new Vector2(c.x - h.x - t, c.y), new Vector2(thickness, h.y * 2f + thickness * 2f));
        Place(right, new Vector2(c.x + h.x + t, c.y), new Vector2(thickness, h.y * 2f + thickness * 2f));
        Place(top, new Vector2(c.x, c.y + h.y + t), new Vector2(h.x * 2f, thickness));
        Place(bottom, new Vector2(c.x, c.y - h.y - t), new Vector2(h.x * 2f, thickness));
    }

    static void Place(Transform wall, Vector2 pos, Vector2 size)
    {
        if (wall == null)
            return;
        wall.position = new Vector3(pos.x, pos.y, wall.position.z);
        wall.localScale = new Vector3(size.x, size.y, wall.localScale.z);
    }
}
