/*
 * Pins a breath particle emitter in front of a player or NPC host's head at a fixed depth, and
 * plays or stops it from one static flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class HotBreath : MonoBehaviour {
    /// <summary>
    /// Static, so one assignment switches every HotBreath emitter at once.
    /// </summary>
    public static bool HotBreathActive = false;

    private Vector3 init_pos;
    private ParticleSystem ps;

    public Platformer3D playerhost;
    public BaseNPCProperties NPChost;

    void Start () {
        ps = GetComponent<ParticleSystem>();
        init_pos = transform.position;
    }

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            Vector2 posOffset = new Vector2(0.259f, 1.552f);
            if (playerhost)
            {
                // The 0.259 horizontal offset flips with facing, so the breath stays in front of
                // the face. The player host wins if both hosts are set.
                transform.position = new Vector3(playerhost.transform.position.x + posOffset.x * playerhost.facingDirection.x, playerhost.transform.position.y + posOffset.y, -113f);
            } else if (NPChost)
            {
                transform.position = new Vector3(NPChost.transform.position.x + posOffset.x * NPChost.facingDirection.x, NPChost.transform.position.y + posOffset.y, -113f);
            }


            if (HotBreathActive)
            {
                if (!ps.isPlaying)
                {
                    ps.Play();
                }
            }
            else
            {
                if (ps.isPlaying)
                {
                    // Clear before Stop removes particles already in the air instead of letting
                    // them finish.
                    ps.Clear();
                    ps.Stop();
                }
            }
        }
    }
}
