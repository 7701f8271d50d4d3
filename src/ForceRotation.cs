/*
 * Sets the world rotation to the Euler angles in rot once, in Awake or Start depending on the
 * flags, then disables itself.
 */
using UnityEngine;

public class ForceRotation : MonoBehaviour
{
    public bool forceOnStart = true;
    public bool forceOnAwake = false;
    
    public Vector3 rot;

    void Awake()
    {
        if (forceOnAwake)
        {
            transform.rotation = Quaternion.Euler(rot.x, rot.y, rot.z);
            this.enabled = false;
        }
    }

    void Start()
    {
        if (forceOnStart)
        {
            transform.rotation = Quaternion.Euler(rot.x, rot.y, rot.z);
            this.enabled = false;
        }
    }
}
