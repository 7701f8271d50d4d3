/*
 * Moves its object along an outward spiral. Each unpaused fixed step adds a cosine and
 * negative-sine offset, scaled by a slowly growing radius, and the object is removed once step
 * exceeds 1000, about 16.7 seconds.
 */
using UnityEngine;
public class PoemeSpiral : MonoBehaviour
{
    public int id;
    float angle;
    float radius;
    float step;
    void Start()
    {
        // id offsets the start angle by 90 degrees each; for example, id 2 starts at 180 degrees.
        angle = 90 * id;
    }
    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            step += 60f * Time.deltaTime;
            angle += 240f * Time.deltaTime;
            radius += 0.12f * Time.deltaTime;

            if (step > 1000)
            {
                Destroy(gameObject);
            }
            transform.position = new Vector3((transform.position.x) + (Mathf.Cos((angle * Mathf.PI) / 180) * radius), (transform.position.y) - (Mathf.Sin((angle * Mathf.PI) / 180) * radius), transform.position.z);
        }
    }
}
