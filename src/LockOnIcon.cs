/*
 * Keeps a marker on the camera's lock-on target. While locked on, it grows toward maxScale at 6
 * units per second and sits one unit from the target toward the camera. Otherwise it drops to zero
 * scale and rearms an extra spin for the next lock.
 */
using UnityEngine;

public class LockOnIcon : MonoBehaviour
{
    float scale;
    public float maxScale = 0.5f;
    float extraSpin = 20f;

	void FixedUpdate ()
    {
        // The spin starts near -20 degrees per step and eases off as extraSpin falls by 60 per
        // second.
        transform.Rotate(0f, 0f, (Time.deltaTime * 10f) - extraSpin);
        if (extraSpin > 0f)
            extraSpin -= 60f * Time.deltaTime;

        GetComponent<MeshRenderer>().enabled = CameraScript.isLockedOn();
        if (CameraScript.isLockedOn())
        {
            if(scale < maxScale)
                scale += 6f * Time.deltaTime;

            transform.localScale = new Vector3(scale, scale, scale);
            transform.position = new Vector3(CameraScript.lockOnTarget.transform.position.x, CameraScript.lockOnTarget.transform.position.y,
                CameraScript.lockOnTarget.transform.position.z) - MainScr.MainCameraObj.transform.forward; // Move it in front of the object
        }
        else
        {
            extraSpin = 20f;
            scale = 0f;
            transform.localScale = new Vector3(0f, 0f, 0f);
        }
	}
}
