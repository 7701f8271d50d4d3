/*
 * Unparents its object at Start, leaving it at the scene root.
 */
using UnityEngine;

public class Detach : MonoBehaviour
{
	void Start ()
    {
        transform.parent = null;
    }
}
