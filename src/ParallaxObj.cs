/*
 * A parallax layer. Each unpaused tick it sets its x to its start position plus the perspective
 * camera's x divided by movSpeed and scaled by 0.01. With parallaxInY it does the same for y and
 * multiplies both by the zoom ratio. It also eases its scale against CameraScript2D's zoom and can
 * scroll its texture offset, or with instant it simply sits at the main camera's x and y. The
 * Debug Info fields are written even while paused.
 */
using UnityEngine;

public class ParallaxObj : MonoBehaviour {
    public bool ignoreZoom;
    public bool instant;
    public float movSpeed;
    public float offsetMovSpeed;
    private float offset;
    public bool offsetR;
    public bool parallaxInY = false;
    private Vector3 initPos;
    private Vector3 initScale;
    private CameraScript2D cs2d;
    private Renderer r;

    [Header ("Debug Info")]
    public float ObjX;
    public float ObjInitX;
    public float CameraX;
    public float scale;
    private Transform _transform;

    void Start () {
        _transform = transform;
        initPos = transform.position;
        initScale = transform.localScale;
        cs2d = MainScr.CamMotherObj.GetComponent<CameraScript2D> ();
        r = GetComponent<Renderer> ();
    }

    void FixedUpdate () {
        if (!MainScr.isGlobalPaused ()) {
            if (offsetR) {
                offset += 60f * Time.deltaTime * offsetMovSpeed;
                r.material.mainTextureOffset = new Vector2 (offset, 0);
            }

            // scale is zoom divided by baseZoom, so a zoom twice the base gives 2 and the layer
            // eases toward half its start size.
            scale = cs2d.zoom / cs2d.baseZoom;
            if (!ignoreZoom) {
                transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (initScale.x / scale, initScale.y / scale, 1), 3 * Time.deltaTime);
            }

            if (!instant) {                
                // For example, a camera x of 100 with movSpeed 2 moves the layer 0.5 from its
                // start, and a larger movSpeed moves it less.
                Vector2 pos = new Vector2 (
                     initPos.x + (MainScr.PerspectiveCameraObj.transform.position.x / movSpeed * 0.01f),
                    transform.position.y);

                if (parallaxInY) {
                    pos = new Vector2 (
                        initPos.x + (MainScr.PerspectiveCameraObj.transform.position.x / movSpeed * scale * 0.01f),
                        initPos.y + (MainScr.PerspectiveCameraObj.transform.position.y / movSpeed * scale * 0.01f));
                }
                transform.position = new Vector3 (pos.x, pos.y, transform.position.z);

            } else {
                transform.position = new Vector3 (MainScr.MainCameraObj.transform.position.x, MainScr.MainCameraObj.transform.position.y, transform.position.z);
            }
        }

        ObjX = transform.position.x;
        ObjInitX = initPos.x;
        CameraX = MainScr.MainCameraObj.transform.position.x;
    }
}
