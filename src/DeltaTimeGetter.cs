using UnityEngine;

/// <summary>
/// Holds the last delta time in a static field for other scripts.
/// </summary>
public class DeltaTimeGetter : MonoBehaviour
{
    public static float dT;

    // Start is called before the first frame update
    void Awake()
    {
        dT = Time.deltaTime;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
        dT = Time.deltaTime;
    }
}
