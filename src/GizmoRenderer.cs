using UnityEngine;
/////////////////////////////////////////////////////////////////////////////////
//
// Since Unity 2017 doesnt support the latest gizmo functionality, this script
// can be used to draw boundaries in the editor.
//
//////////////////////////////////////////////////////////////////////////////////
public class GizmoRenderer : MonoBehaviour
{
    public Color outlineColor = Color.yellow;
    public Vector3 size = Vector3.one;

    /// <summary>
    /// Drawn only while the object is selected in the editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = outlineColor;
        // Gizmos.matrix is left as is, so localPosition is used as a world point. It matches the
        // object only when it has no parent.
        Gizmos.DrawWireCube(transform.localPosition, size);
    }

}
