/*
 * Moves a wall toward its start position plus new_pos_vector in pulses while the MomoEvent entry
 * at move_event equals 1. Once step2 passes 90, each cycle of movement_freq step units allows a
 * single MoveTowards step of 3 times deltaTime. The camera shakes on each step if the player is
 * within 25 units.
 */
using UnityEngine;


public class ArabellaWall : MonoBehaviour
{
    public int move_event = -9999;
    public float movement_freq = 10;
    public float step;
    float step2;
    public Vector3 new_pos_vector;
    Vector3 init_post;
    bool step_check;

    void Awake()
    {
        init_post = transform.position;
    }
    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            if (GameData.current.MomoEvent[move_event] == 1)
            {
                step += 60f * Time.deltaTime;
                step2 += 60f * Time.deltaTime;

                if (step2 > 90 && step > 1 && !step_check && (transform.position != init_post + new_pos_vector))
                {
                    transform.position = Vector3.MoveTowards(transform.position, init_post + new_pos_vector, 3 * Time.deltaTime);
                    // 625 is 25 squared.
                    if ((transform.position - MainScr.PlayerObj.transform.position).sqrMagnitude < 625)
                    {
                        CameraScript.shakeScreen(5, 60, 0, 30);
                    }
                    step_check = true;
                }
                if (step > movement_freq)
                {
                    step = 0;
                    step_check = false;
                }
            }
        }
    }
}
