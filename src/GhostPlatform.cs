/*
 * Makes a platform one-way for the player. It collides only while the bottom of the character
 * controller plus its skin width is at or above the platform top and the controller's centre x
 * lies inside the platform's x range. TempIgnorePlayer forces pass-through until a timer, counted
 * down in FixedUpdate, reaches zero.
 */
using UnityEngine;

public class GhostPlatform : MonoBehaviour
{
    private Collider col;
    public float previousTimer;
    public float timer;
    public bool ignoring;
    private Platformer3D p3d;
    private CharacterController cc;
    private Bounds playerBounds;
    private Bounds platformBounds;
    private int m_FixedUpdateCounter = 0;
    private Renderer rend;

    void Start()
    {
        col = GetComponent<Collider>();
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        cc = p3d.GetComponent<CharacterController>();
        playerBounds = cc.bounds;
        platformBounds = col.bounds;
        UpdateCollision();
    }

    void FixedUpdate()
    {
        // LateUpdate clears the counter, so the body runs at most once per rendered frame.
        if (m_FixedUpdateCounter > 0) return;

        // While the timer is non-zero the forced ignore holds; at zero the position test runs on
        // every pass.
        if (timer == 0) UpdateCollision();

        previousTimer = timer;
        // If 60 × DeltaTimeGetter.dT equals 1, a t of 30 reaches zero after 30 passes.
        timer = Mathf.MoveTowards(timer, 0, DeltaTimeGetter.dT * 60);
        m_FixedUpdateCounter++;
    }

    void LateUpdate()
    {
        m_FixedUpdateCounter = 0;
    }

    private void UpdateCollision()
    {
        if (p3d != null)
        {
            playerBounds = cc.bounds;
            platformBounds = col.bounds;

            //GREATER, THAN EQUAL, LESS
            if (playerBounds.min.y + cc.skinWidth >= platformBounds.max.y && playerBounds.center.x >= platformBounds.min.x && playerBounds.center.x < platformBounds.max.x)
            {
                SetIgnorePlayer(false);
            }
            else
            {
                SetIgnorePlayer(true);
            }
        }
    }

    public void TempIgnorePlayer(float t)
    {
        timer = t;
        SetIgnorePlayer(true);
    }

    public void SetIgnorePlayer(bool b)
    {
        if (p3d != null)
        {
            Physics.IgnoreCollision(col, cc, b);
            ignoring = b;
        }
    }
}
