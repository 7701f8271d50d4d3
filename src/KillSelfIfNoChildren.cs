/*
 * Start and FixedUpdate are empty, so the component does nothing at runtime.
 */
using UnityEngine;

public class KillSelfIfNoChildren : MonoBehaviour
{
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        
    }
}
