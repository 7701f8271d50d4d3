/*
 * Switches its own enabled flag off as soon as Start runs.
 */
using UnityEngine;

public class LockOnTarget : MonoBehaviour
{
	void Start ()
    {
        enabled = false;
	}
}
