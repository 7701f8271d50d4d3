/*
 * Shakes the camera about every 120 seconds in a room, unless GameData.current.MomoEvent[102] is
 * 1, in which case the component disables itself. step rises by 60 per second and starts at a
 * random point, so the first shake can come at any time within that period.
 */
using UnityEngine;

public class MercyCellarShaking : MonoBehaviour {

    public float step;

    void Start()
    {
        if(GameData.current.MomoEvent[102] == 1)
        {
            this.enabled = false;
        }
        else
        {
            step = Random.Range(0f, 7200f);
        }
	}



    void FixedUpdate () {
        step += 60 * Time.deltaTime;
        if (step > 7200)
        {
            // When a shake, cutscene or boss bar blocks the shake, step stays above 7200 and the
            // check repeats on every fixed step.
            if (CameraScript.sys_screen_shake.x == 0 && CameraScript.sys_screen_shake.y == 0 && MainScr.sys_cutscene == 0 && BossHPBarScr.active == false)
            {
                CameraScript.shakeScreen(240, 85, 0, 30);
                step = Random.Range(0f, 7200f);
            }
        }
	}
}
