using UnityEngine;

/// <summary>
/// Freezes the particle system while the game is paused, then restores the speed read at Awake.
/// </summary>
public class ParticlePause : MonoBehaviour {
    private ParticleSystem ps;
    private ParticleSystem.MainModule main;
    private float defaultSpeed = 1;

    void Awake () {
        ps = GetComponent<ParticleSystem> ();

        // Get the native speed of the particle system
        main = ps.main;
        // Reading main returns a handle into the system, so setting simulationSpeed later takes
        // effect.
        defaultSpeed = main.simulationSpeed;
    }

    void FixedUpdate () {
        // Pause if the game is paused
        main.simulationSpeed = MainScr.isGlobalPaused () ? 0 : defaultSpeed;
    }
}
