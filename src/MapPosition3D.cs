using UnityEngine;

/// <summary>
/// Records this object's offset from the camera's lower-left corner and which 16x9 cell of the
/// camera area it is in.
/// </summary>
public class MapPosition3D : MonoBehaviour
{

    public Vector2 currentPosition = Vector2.zero;
    public Vector2 currentQuadrant = Vector2.zero;

    private void FixedUpdate()
    {
        if (MainScr.CameraBoundary != null)
        {
            //get the size of the camera in quads
            Vector2 cameraSize = MainScr.CameraBoundary.transform.localScale;
            Vector2 cameraQuads;
            cameraQuads = new Vector2();
            // Whole cells only. A camera area narrower than 16 gives 0 cells and a clamp range of
            // 0 to -1.
            cameraQuads.x = Mathf.Floor(cameraSize.x / 16);
            cameraQuads.y = Mathf.Floor(cameraSize.y / 9);

            //get the camera position from the middle to corners
            Vector2 cameraPosition = MainScr.CameraBoundary.transform.position;
            cameraPosition.x -= cameraSize.x / 2;
            cameraPosition.y -= cameraSize.y / 2;

            //get the object's world position
            Vector2 worldPosition = transform.position;

            //compare
            currentPosition = worldPosition - cameraPosition;

            //get the current quad
            currentQuadrant.x = Mathf.Clamp(Mathf.Floor(currentPosition.x / 16), 0, cameraQuads.x - 1);
            currentQuadrant.y = Mathf.Clamp(Mathf.Floor(currentPosition.y / 9), 0, cameraQuads.y - 1);
        }
    }

}
