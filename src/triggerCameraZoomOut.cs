/*
 * A trigger zone that zooms the 2D camera to newDistance at zoomSpeed while the player stands in
 * it outside cutscenes. The zoom is reset when the player leaves or when the zone is disabled or
 * destroyed. With triggerOnlyOnce set, the collider is switched off after the first zoom request.
 */
using UnityEngine;

public class triggerCameraZoomOut : MonoBehaviour
{
    public bool triggerOnlyOnce;
    public float newDistance;
    public float zoomSpeed = 0.05f;

    private int state;
    private BoxCollider bc;

    // Use this for initialization
    void Start()
    {
        bc = GetComponent<BoxCollider>();

        //Force layer assignment
        if (gameObject.layer != 2)
        {
            // The layer is forced to 2 at start, whatever the scene set.
            gameObject.layer = 2;
        }
    }

    void ResetZoom()
    {
        //if target does not exist and garbage has not collected the dead object yet
        if (MainScr.MainCameraObj != null)
        {
            MainScr.CameraScript2D.ResetCameraZoom();
        }
    }

    void OnDestroy()
    {
        ResetZoom();
    }

    void OnDisable()
    {
        ResetZoom();
    }

    void OnTriggerStay(Collider other)
    {
        if (MainScr.sys_cutscene == 0)
        {
            if (other.GetComponent<PlayerScr>())
            {
                // Runs on every physics tick the player stays inside, so the zoom is requested
                // again on each tick.
                MainScr.CameraScript2D.SetCameraZoom(newDistance, zoomSpeed);
                if (triggerOnlyOnce == true)
                {
                    // With the collider off, this stay callback stops running after the first
                    // request.
                    bc.enabled = false;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (MainScr.sys_cutscene == 0)
        {
            if (other.GetComponent<PlayerScr>())
            {
                // The reset on exit happens only outside cutscenes; during a cutscene the zoom set
                // here stays in place.
                MainScr.CameraScript2D.ResetCameraZoom();
            }
        }
    }
}
