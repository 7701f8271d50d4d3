using UnityEngine;

//
// This component adds a controller rumble effect when the game object it is attached to is
// within a certain distance to the player.
//
public class RumbleNearby : MonoBehaviour
{
    public float minDistance;
    public float rumbleFrequency;
    public float duration;
    public float intensityPC;
    public int intensitySwitch;
    
    private float step;
    
    private Vector3 _pos;
    void Start()
    {
        _pos = transform.position;
    }

    
    void FixedUpdate()
    {
        if(!MainScr.isGlobalPaused()){
            Vector3 distance = new Vector3();
            // Only horizontal distance counts, so height differences are ignored.
            distance.x = _pos.x - Platformer3D.Platformer3DCurrentPos.x;
            distance.y = 0;
            distance.z = 0;

            if (distance.sqrMagnitude < minDistance * minDistance)
            {
                // step advances only in range and is kept on leaving, so progress carries over. A
                // rumbleFrequency of 30 rumbles twice a second.
                step += 1 * 60 * Time.deltaTime;
            }

            if(step > rumbleFrequency)
            {
                Controller.setRumble(intensityPC,intensityPC,duration, intensitySwitch);
                step = 0;
            }
        }
    }
}
