/*
 * After `delay` ticks, moves this object 0.25 units per tick along the player's facing direction,
 * until step reaches `stopFrame`. If Slash6's object is gone before `delay`, this object destroys
 * itself instead. Pausing freezes step.
 */
using UnityEngine;

public class SemillaTrailCross : MonoBehaviour
{
    public GameObject Slash6;
    public int delay;
    public int stopFrame;
    float step;
    Vector3 forward;
    bool checkForward;

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            step += 60.0f * Time.deltaTime;

            if (step < delay && Slash6.gameObject == null)
            {
                Destroy(this.gameObject);
            }

            if (step > delay && step < stopFrame)
            {
                if (!checkForward)
                {
                    // Facing is read once, so turning mid-move does not bend the path.
                    forward = MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection;
                    checkForward = true;
                }
                float dist = 0.25f;
                RaycastHit hit;
                // Layer mask 1 is layer 0. Any hit within the step distance along
                // transform.forward blocks that tick's move.
                if (!Physics.Raycast(transform.position, transform.forward, out hit, dist, 1))
                {
                    transform.position = new Vector3(transform.position.x + dist * forward.x, transform.position.y + dist * forward.y, transform.position.z + dist * forward.z);
                }
            }
        }
    }
}
