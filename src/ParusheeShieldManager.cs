using UnityEngine;

/// <summary>
/// Shield effect of the Parushee drop on the player's shield particle system: while active the
/// shield keeps playing (restarted should it run out); breaking it clears active and stops it.
/// </summary>
public class ParusheeShieldManager : MonoBehaviour
{
    public bool active;
    private ParticleSystem ps;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void FixedUpdate()
    {
        if (active && ps && !ps.isPlaying)
            ps.Play();
    }
}
