/*
 * Removes its game object at Start when the DestroyWhenPC flag is ticked in the inspector.
 */
using UnityEngine;

public class DestroyBasedOnPlatform : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		if (DestroyWhenPC)
            Destroy(gameObject);

        if (DestroyWhenNintendoSwitch)
            return;

        if (DestroyWhenPS4)
            return;
	}

    public bool DestroyWhenPC;
    public bool DestroyWhenNintendoSwitch;
    public bool DestroyWhenPS4;

}
