using UnityEngine;

/// <summary>
/// Aura of an attack buff on the player: the particle systems on this object and its children play
/// while active and stop emitting when it is cleared.
/// </summary>
public class BuffParticleControl : MonoBehaviour
{
    public bool active;
    private bool playing;
    private ParticleSystem[] systems;

    void Awake()
    {
        systems = GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
            systems[i].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    void Update()
    {
        if (active == playing)
            return;
        playing = active;
        for (int i = 0; i < systems.Length; i++)
        {
            if (playing)
                systems[i].Play(true);
            else
                systems[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
