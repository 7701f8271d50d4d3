/*
 * Moves a platform every physics step and carries any Platformer3D objects on top of it by the
 * same displacement. FixedUpdate first lets preScriptMove overwrite speed when a scripted pattern
 * is chosen. It then uses boxCast to collect riders from a box one unit above the collider, moves
 * them, and finally moves the platform. speed is the shared state: it is set in the Inspector or
 * by preScriptMove, and FixedUpdate reads it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{

    /// <summary>
    /// Velocity in units per 1/60 s. With a 0.02 s step, a speed.x of 5 gives 5 * 60 * 0.02 = 6
    /// units per step.
    /// </summary>
    public Vector3 speed = new Vector3(0, 0, 0);
    public ScriptedMovements preScriptedMovement;
    private BoxCollider boxCollider;
    public float preScriptedSpeed = 5f;
    /// <summary>
    /// Because the phase advances by speed/radius per tick, the circle's radius and the
    /// oscillation's peak offset work out to this value, for example 5 / (5 / 200) = 200 units.
    /// </summary>
    public float preScriptedRadius = 200;
    /// <summary>
    /// Elapsed 1/60 s ticks, used as the phase for the cosine patterns.
    /// </summary>
    private float t = 0;

    private void Start()
    {
        // boxCast reads this collider's bounds, so the object needs a BoxCollider before the first
        // FixedUpdate.
        boxCollider = this.gameObject.GetComponent<BoxCollider>();
    }

    private void FixedUpdate()
    {
        //See if need to do pre-scripted movement
        if (preScriptedMovement != ScriptedMovements.None)
            preScriptMove();

        // Shifting the box up one unit catches objects standing on the platform's top face.
        List<GameObject> colliderObjects = boxCast(new Vector3(0, 1, 0));

        foreach (GameObject obj in colliderObjects)
        {
            if (obj == gameObject) continue;            
            Vector3 obj_pos = obj.transform.position;
            // Riders are moved before the platform, by the same step.
            obj_pos.y += speed.y * 60 * Time.deltaTime;
            obj_pos.x += speed.x * 60 * Time.deltaTime;
            obj_pos.z += speed.z * 60 * Time.deltaTime;
            obj.transform.position = obj_pos;
        }

        // Only x and y of speed are applied to the platform itself.
        Vector3 pos = transform.gameObject.transform.position;
        pos.x += speed.x * 60 * Time.deltaTime;
        pos.y += speed.y * 60 * Time.deltaTime;
        transform.gameObject.transform.position = pos;
    }

    void preScriptMove()
    {        
        // With a 0.02 s step this adds 1.2 per call.
        t += 60 * Time.deltaTime;
        switch (preScriptedMovement)
        {
            case ScriptedMovements.Up:
            // Any value without its own case falls through to the upward motion.
            default:
                // Straight moves set one axis only, so the other axis keeps whatever speed it
                // already had.
                speed.y = preScriptedSpeed;
                break;
            case ScriptedMovements.Down:
                speed.y = -preScriptedSpeed;
                break;
            case ScriptedMovements.Left:
                speed.x = -preScriptedSpeed;
                break;
            case ScriptedMovements.Right:
                speed.x = preScriptedSpeed;
                break;
            case ScriptedMovements.HorizontalOscillation:
                // Cosine starts at 1, so motion begins at full speed to the right. With speed 5
                // and radius 200, one cycle takes about 2π * 200 / 5 ≈ 251 ticks, or about 4.2 s.
                speed.x = preScriptedSpeed * Mathf.Cos(t * preScriptedSpeed / preScriptedRadius);
                break;
            case ScriptedMovements.VerticalOscillation:
                speed.y = preScriptedSpeed * Mathf.Cos(t * preScriptedSpeed / preScriptedRadius);
                break;
            case ScriptedMovements.Circle:
                // The velocity (-S sin, S cos) is perpendicular to the offset from the centre, so
                // the path is a counterclockwise circle that starts moving upward.
                speed.x = -preScriptedSpeed * Mathf.Sin(t * preScriptedSpeed / preScriptedRadius);
                speed.y = preScriptedSpeed * Mathf.Cos(t * preScriptedSpeed / preScriptedRadius);
                break;
        }
    }

    List<GameObject> boxCast(Vector3 offset, int layers = 0)
    {
        // Bounds are world-space and axis-aligned, which is why the overlap uses
        // Quaternion.identity.
        Bounds bounds = boxCollider.bounds;
        Vector3 boxCenter = bounds.center;
        Vector3 boxExtents = bounds.extents;

        var list = new List<GameObject>();

        var cols = Physics.OverlapBox(boxCenter + offset, boxExtents, Quaternion.identity);

        if (cols == null)
        {
            return list;
        }

        foreach (Collider col in cols)
        {
            Platformer3D p3d_check = col.gameObject.GetComponent<Platformer3D>();
            // Objects without Platformer3D, such as plain scenery, are not carried.
            if (p3d_check != null) list.Add(col.gameObject);
        }        

        return list;
    }    
}
