/*
 * Moves a platform between BottomY and TopY and carries objects with a Platformer3D component
 * standing on it. On start and on each SceneLoaded event, it parks at whichever end is nearer the
 * player, or at EventY while an event elevator's flag is unset. Once Active is set, Move speeds it
 * toward the other end each tick and moves every Platformer3D found just above it by the same
 * step. On reaching an end, it snaps itself and its riders onto that end, calls ep.Unlock, flips
 * direction and stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Elevator : MonoBehaviour
{
    public bool AutoCorrectPos = true;
    public bool Active;
    public Vector3 RestingPos;

    /// <summary>
    /// 1 accelerates upward and 0 downward; -1 accelerates in neither direction until
    /// SetElevatorPosition or an arrival sets it.
    /// </summary>
    public int MovementType = -1;

    public float TopY;
    public float BottomY;

    public float MoveSpd;
    public Vector3 speed = new Vector3(0, 0, 0);

    public ElevatorPrompt ep;

    BoxCollider boxCollider;

    [Header("------")]

    public bool EventElevator;
    public float EventY;
    public int EventFlag;

    [Header("------")]
    public AudioClip sfx;
    private AudioSource source;
    private float sfxStep = 0;

    UnityAction eventListener;

    float t;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        boxCollider = gameObject.GetComponent<BoxCollider>();
        eventListener = new UnityAction(SetElevatorPosition);

        // Registering here means every SceneLoaded event re-parks the elevator by the player's new
        // position.
        EventManager.StartListening("SceneLoaded", eventListener);
    }

    private void Start()
    {
        SetElevatorPosition();
    }

    private void SetElevatorPosition()
    {
        float p = MainScr.PlayerObj.transform.position.y;
        float diff1 = Mathf.Abs(TopY - p);
        float diff2 = Mathf.Abs(BottomY - p);

        // This is true when the player is nearer TopY. With TopY 10, BottomY 0 and the player at
        // 7, the distances are 3 and 7, so it parks at the top with MovementType 0.
        bool dir = diff1 < diff2;

        if (!EventElevator)
        {
            if (AutoCorrectPos)
            {
                if (dir)
                {
                    transform.position = new Vector3(transform.position.x, TopY, transform.position.z);
                    MovementType = 0;
                }
                else
                {
                    transform.position = new Vector3(transform.position.x, BottomY, transform.position.z);
                    MovementType = 1;
                }
            }
        }
        else {
            // Until the event flag is set, the elevator waits at EventY and MovementType is left
            // as it was.
            if (GameData.current.MomoEvent[EventFlag] == 0)
            {
                transform.position = new Vector3(transform.position.x, EventY, transform.position.z);
            }
            else if (AutoCorrectPos)
            {
                if (dir)
                {
                    transform.position = new Vector3(transform.position.x, TopY, transform.position.z);
                    MovementType = 0;
                }
                else
                {
                    transform.position = new Vector3(transform.position.x, BottomY, transform.position.z);
                    MovementType = 1;
                }
            }
        }

        RestingPos = transform.position;
    }

    private void alignY(float diffY)
    {
        // Shifts each Platformer3D overlapping the box, raised by one unit, by diffY, so riders
        // follow a snap to an end.
        List<GameObject> collisions = boxCast(new Vector3(0, 1, 0), 0);
        Bounds boxBounds = this.boxCollider.bounds;
        foreach (GameObject col in collisions)
        {
            if (col == this.gameObject)
            {
                continue;
            }
            Vector3 pos = col.transform.position;
            pos.y += diffY;
            col.transform.position = pos;
        }
    }

    private void Move()
    {
        if (Active)
        {
            sfxStep += 60 * Time.deltaTime;
            // A step sound plays each time more than 20 frames (about a third of a second) have
            // passed.
            if (sfxStep > 20)
            {
                MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
                sfxStep = 0;
            }

            t += 60 * Time.deltaTime;

            if (MovementType == 1)
            {
                speed.y += MoveSpd * 60 * Time.deltaTime;
            }
            else if (MovementType == 0)
            {
                speed.y -= MoveSpd * 60 * Time.deltaTime;
            }
            // Speed is capped at 3 units per 60 Hz frame in either direction.
            speed.y = Mathf.Clamp(speed.y, -3, 3);

            float temp_y = transform.position.y;
            // On arrival at the top with TopY 10 and the elevator at 10.4 going up, d is 0.4,
            // riders drop by 0.4 and the elevator ends the tick at exactly 10.
            if (temp_y >= TopY && speed.y > 0)
            {
                speed.y = 0;
                ep.Unlock();
                MovementType = 0;

                float d = temp_y - TopY;
                alignY(-d);
                temp_y -= d;
                RestingPos.y = transform.position.y;
                Active = false;
            }
            if (temp_y <= BottomY && speed.y < 0)
            {
                speed.y = 0;
                ep.Unlock();
                MovementType = 1;

                float d = temp_y - BottomY;
                alignY(-d);
                temp_y -= d;
                RestingPos.y = transform.position.y;
                Active = false;
            }

            // Riders are moved before the platform by the same per-tick step, so they keep their
            // place on it. This still runs on the arrival tick, with y speed already 0.
            List<GameObject> collisions = boxCast(new Vector3(0, 1, 0), 0);
            Bounds boxBounds = this.boxCollider.bounds;
            foreach (GameObject col in collisions)
            {
                if (col == this.gameObject)
                {
                    continue;
                }
                Vector3 pos = col.transform.position;
                pos.y += speed.y * 60 * Time.deltaTime;
                pos.x += speed.x * 60 * Time.deltaTime;
                pos.z += speed.z * 60 * Time.deltaTime;
                col.transform.position = pos;
            }

            Vector3 d2 = gameObject.transform.position;
            d2.x += speed.x * 60 * Time.deltaTime;
            temp_y += speed.y * 60 * Time.deltaTime;

            transform.position = new Vector3(d2.x, temp_y, d2.z);
        }
    }

    private void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            Move();
        }
    }

    private List<GameObject> boxCast(Vector3 offset, int layers = 0)
    {
        Bounds b = boxCollider.bounds;
        Vector3 center = b.center;
        Vector3 size = b.size;
        Vector3 extents = b.extents;

        List<GameObject> results = new List<GameObject>();
        
        // OverlapBox takes half extents, so the search box is the collider's own size, raised by
        // offset.
        Collider[] overlaps = Physics.OverlapBox(center + offset, extents, Quaternion.identity);
        if (overlaps == null)
            return results;
        foreach (Collider c in overlaps)
        {
            // Only objects with a Platformer3D are returned.
            Platformer3D p = c.gameObject.GetComponent<Platformer3D>();
            if (p != null)
                results.Add(c.gameObject);
        }
        return results;
    }
}
