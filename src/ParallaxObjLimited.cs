/*
 * A simpler parallax that, each unpaused tick, sets local x to its start plus the perspective
 * camera's x divided by updateSpeed, keeping local y and z.
 */
using UnityEngine;

public class ParallaxObjLimited : MonoBehaviour {
    public float updateSpeed;
    public float xLimit;
    private float offset;
    private Vector3 initPos;
    private Vector3 initScale;
    private CameraScript2D cs2d;
    private Renderer r;

    [Header ("Debug Info")]
    public float ObjX;
    public float ObjInitX;

    void Start () {
        initPos = transform.localPosition;
        initScale = transform.localScale;
        cs2d = MainScr.CamMotherObj.GetComponent<CameraScript2D> ();
        r = GetComponent<Renderer> ();
    }

    void FixedUpdate () {
        if (!MainScr.isGlobalPaused ()) {
            // For example, a camera x of 50 with updateSpeed 10 places the layer 5 units right of
            // its start.
            Vector3 pos = new Vector3 (initPos.x + (MainScr.PerspectiveCameraObj.transform.position.x / updateSpeed), transform.localPosition.y, transform.localPosition.z);
            transform.localPosition = pos;
        }
        ObjX = transform.localPosition.x;
        ObjInitX = initPos.x;
    }
}
