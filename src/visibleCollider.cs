/*
 * Draws scene-view outlines of the object's 2D colliders. Circle and box outlines appear only when
 * MainScr.sys_debug equals 1, while an edge collider is always drawn. Offsets and sizes are scaled
 * by the local scale, and rotation is not applied.
 */
using UnityEngine;
[ExecuteInEditMode]
public class visibleCollider : MonoBehaviour {
    void OnDrawGizmos () {
        //点几个关键的点是必须的。
        EdgeCollider2D eg = GetComponent<EdgeCollider2D> ();
        BoxCollider2D box = GetComponent<BoxCollider2D> ();
        CircleCollider2D cir = GetComponent<CircleCollider2D> ();
        Transform tran = GetComponent<Transform> ();

        if (cir != null && MainScr.sys_debug == 1) {
            //圆心
            float offsetX = cir.offset.x * tran.localScale.x;
            float offsetY = cir.offset.y * tran.localScale.y;
            Vector2 v1 = new Vector2 (tran.position.x + offsetX, tran.position.y + offsetY);
            // The circle's radius is scaled by the x scale alone.
            Gizmos.color = Color.red;
            //绘制圆
            Gizmos.DrawWireSphere (v1, cir.radius * tran.localScale.x);
        }

        if (eg != null) {
            int i = 0;
            foreach (Vector2 point in eg.points) {
                // Edge points are added to the position without scaling, and each point is joined
                // to the next one. The last point has no successor and is skipped, so three points
                // give two segments.
                if (i != eg.points.Length - 1) {
                    Vector3 pos1 = new Vector3 (point.x + tran.position.x, point.y + tran.position.y, 0);
                    Vector3 pos2 = new Vector3 (eg.points[i + 1].x + tran.position.x, eg.points[i + 1].y + tran.position.y, 0);
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawLine (pos1, pos2);
                    i++;
                }
            }
        }
               
        if (box != null && MainScr.sys_debug == 1) {
            float offsetX = box.offset.x * tran.localScale.x;
            float offsetY = box.offset.y * tran.localScale.y;
            // Corners run top-left, bottom-left, bottom-right, top-right, and the four lines below
            // join them in that order. For a 2x1 box at the origin with unit scale and no offset,
            // v1 is (-1, 0.5).
            Vector3 v1 = new Vector3 (tran.position.x - box.size.x * tran.localScale.x / 2 + offsetX, tran.position.y + box.size.y * (tran.localScale.y) / 2 + offsetY, offsetX);
            Vector3 v2 = new Vector3 (tran.position.x - box.size.x * tran.localScale.x / 2 + offsetX, tran.position.y - box.size.y * (tran.localScale.y) / 2 + offsetY, offsetX);
            Vector3 v3 = new Vector3 (tran.position.x + box.size.x * tran.localScale.x / 2 + offsetX, tran.position.y - box.size.y * (tran.localScale.y) / 2 + offsetY, offsetX);
            Vector3 v4 = new Vector3 (tran.position.x + box.size.x * tran.localScale.x / 2 + offsetX, tran.position.y + box.size.y * (tran.localScale.y) / 2 + offsetY, offsetX);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine (v1, v2);
            Gizmos.DrawLine (v2, v3);
            Gizmos.DrawLine (v3, v4);
            Gizmos.DrawLine (v4, v1);
        }
    }
}
