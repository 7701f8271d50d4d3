using UnityEngine;

//Mirrors the camera image horizontally by flipping the projection matrix
public class InvertCamera : MonoBehaviour
{
    new Camera camera;

    // Use this for initialization
    void Start()
    {
        camera = GetComponent<Camera>();
    }

    void OnPreCull()
    {
        this.camera.ResetWorldToCameraMatrix();
        this.camera.ResetProjectionMatrix();
        // Flipping the X axis of the projection mirrors the image. The matrices are reset first so
        // the flip is applied once per frame and does not stack.
        this.camera.projectionMatrix = this.camera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
    }

    void OnPreRender()
    {
        // Mirroring reverses the triangle winding, so culling is inverted during this camera's
        // render and restored afterwards to keep other cameras unaffected.
        GL.SetRevertBackfacing(true);
    }

    void OnPostRender()
    {
        GL.SetRevertBackfacing(false);
    }
}
