/*
 * Turns the object about its local z axis from InitRot toward FinalRot once Delay sixtieths of a
 * second have passed.
 */
using UnityEngine;

public class ArcObject : MonoBehaviour
{
    public float InitRot;
    public float FinalRot;
    public float Rot;
    public float Speed;
    public float Delay;
    private float step;

    void Start()
    {
        this.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, InitRot));
        Rot = InitRot;
    }

    void FixedUpdate()
    {
        step += 60f * Time.deltaTime;
        if (step > this.Delay)
        {
            // Moves Rot a fixed fraction (Speed per sixtieth of a second) of the remaining gap
            // each tick, so it slows as it nears FinalRot.
            Rot = Mathf.Lerp(Rot, FinalRot, Speed * 60f * Time.deltaTime);
            this.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Rot));
        }
    }
}
