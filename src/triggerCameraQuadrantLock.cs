/*
 * A trigger zone that changes the 2D camera while the player is inside it. In normal mode,
 * entering sets lockToQuadrants and leaving clears it. In InstantLock mode, entering sets
 * disableLerping, and leaving clears it and destroys the zone. With library set, entering has an
 * effect only while event 99 is still 0. Disabling or destroying the zone clears whichever setting
 * its mode would set.
 */
using UnityEngine;

public class triggerCameraQuadrantLock : MonoBehaviour
{
    /// <summary>
    /// Found on MainScr.CamMotherObj in Start, and left null if that object didn't exist then.
    /// </summary>
    private CameraScript2D c;
    public bool library = false;
    public bool InstantLock = false;

    // Use this for initialization
    void Start()
    {
        if(MainScr.CamMotherObj!=null)
        {
            c = MainScr.CamMotherObj.GetComponent<CameraScript2D>();
        }
    }

    void OnDestroy()
    {
        if (MainScr.CamMotherObj != null)
        {
            // Teardown clears the lock this zone's mode sets.
            if(InstantLock == false)
            {
                c.lockToQuadrants = false;
            }
            else
            {
                c.disableLerping = false;
            }
        }
    }

    void OnDisable()
    {
        // Same reset as OnDestroy, so turning the zone off while the player is inside does not
        // leave the camera locked.
        if (MainScr.CamMotherObj != null)
        {
            if (InstantLock == false)
            {
                c.lockToQuadrants = false;
            }
            else
            {
                c.disableLerping = false;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<PlayerScr>())
        {
            if(library == false)
            {
                if(InstantLock == true)
                {
                    c.disableLerping = true;
                }
                else
                {
                    c.lockToQuadrants = true;
                }
            }
            else
            {
                // With library set, the lock is applied only while MomoEvent[99] is 0; after that,
                // entering does nothing, but leaving still clears the lock.
                if (GameData.current.MomoEvent[99] == 0)
                {
                    if (InstantLock == true)
                    {
                        c.disableLerping = true;
                    }
                    else
                    {
                        c.lockToQuadrants = true;
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<PlayerScr>())
        {
            if(InstantLock == true)
            {
                c.disableLerping = false;
                // An instant-lock zone removes itself after a single pass, and its OnDisable and
                // OnDestroy clear disableLerping once more.
                Destroy(gameObject);
            }
            else
            {
                c.lockToQuadrants = false;
            }
        }
    }
}
