/*
 * Moves a gas-breath object toward a point 15 units below its start, then disables its hit box
 * when lifetime runs out, slows it and removes it.
 */
using UnityEngine;

public class SnakeGasBreath : MonoBehaviour
{
    public float spd;
    public float lifetime;
    Vector3 targetPos;
    // Use this for initialization
    void Start()
    {
        targetPos = new Vector3(transform.position.x, transform.position.y - 15, transform.position.z);
    }

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            // Each step covers spd*60*deltaTime of the remaining distance, so the motion eases in;
            // spd 0.05 at 60 steps per second covers 5% per step.
            transform.position = Vector3.Lerp(this.transform.position, targetPos, (spd * 60 * Time.deltaTime));
            lifetime -= 60 * Time.deltaTime;

            if (lifetime < 0)
            {
                transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
                spd = Mathf.Lerp(spd, 0, 6 * Time.deltaTime);
            }
            // Removal comes about 1000/60, roughly 17 seconds, after lifetime hits zero.
            if (lifetime < -1000)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
