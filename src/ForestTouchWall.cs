/*
 * Removes a wall when the player comes close from one side, then records eventFlag so that the
 * wall is destroyed on later loads.
 */
using UnityEngine;

public class ForestTouchWall : MonoBehaviour
{
    public GameObject sprite;
    public AudioClip sfx;
    public ParticleSystem[] vfx;
    private AudioSource source;
    public int eventFlag;
    public Vector3 dist;
    /// <summary>
    /// Only 1 and -1 have an effect: 1 needs the player to the right of the wall, -1 to the left,
    /// and any other value never activates.
    /// </summary>
    public int facing = 1;
    private BoxCollider bc;
    bool activated;

    void Start()
    {
        source = GetComponent<AudioSource>();
        bc = GetComponent<BoxCollider>();
        if (GameData.current.MomoEvent[eventFlag] == 1)
        {
            Destroy(transform.gameObject);
        }
    }

    void Activate()
    {
        if (!activated)
        {
            sprite.transform.gameObject.SetActive(false);
            MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
            for (int i = 0; i < vfx.Length; i++)
            {
                vfx[i].Play();
            }
            // Removing the collider entirely, and setting activated, keeps this from running
            // twice.
            Destroy(bc);
            GameData.current.MomoEvent[eventFlag] = 1;
            activated = true;

        }
    }

    void FixedUpdate()
    {
        // Computed from the player's current position each tick, with z zeroed so only x and y
        // distance counts.
        dist = (this.transform.position - Platformer3D.Platformer3DCurrentPos);
        dist.z = 0;
        float d = 3;
        // Compares squared values: within 3 units means sqrMagnitude below 9.
        if (dist.sqrMagnitude < (d * d))
        {
            if (facing == 1)
            {
                if (Platformer3D.Platformer3DCurrentPos.x > this.transform.position.x)
                {
                    Activate();
                }
            }
            if (facing == -1)
            {
                if (Platformer3D.Platformer3DCurrentPos.x < this.transform.position.x)
                {
                    Activate();
                }
            }
        }
    }

}
