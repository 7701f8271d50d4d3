/*
 * Drives this object's z scale from an elastic tween started in Awake, applying it each fixed step
 * unless the game is globally paused.
 */
using UnityEngine;

public class HitFxParticleScaling : MonoBehaviour {


    void Awake()
    {
        new Tween("elastic", 0f, 1.5f, 5, -3f, 1f, (v, t) =>
        {
            scale.z = v;
        }
        , () =>
        {
        });
    }

    Vector3 scale;

    void FixedUpdate ()
    {
        if (!MainScr.isGlobalPaused())
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, scale.z);
        }
    }


}
