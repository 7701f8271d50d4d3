using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This script is needed because a scene change will delete all particle systems
/// because they are marked as DontDestroyOnload.
/// When a loading screen event is called, we can stop particle systems and clear
/// particle lists without ever seeing it go or popping out of existence.
/// </summary>
public class PersistentParticleControl : MonoBehaviour
{
    // Event listener
    UnityAction eventListener;

    // Particle System on this object
    ParticleSystem ps;

	// Use this for initialization
	void Awake ()
    {
        eventListener = new UnityAction(UpdateRendering);
        // The listener is registered once here and never removed.
        EventManager.StartListening("LoadingScreen", eventListener);

        ps = GetComponent<ParticleSystem>();
	}
	
	/// <summary>
    /// When called, stop and clear the particle system for safe scene unloading
    /// </summary>
	public void UpdateRendering()
    {
        // Needed when the object has no ParticleSystem component.
        if (ps != null)
        {
            ps.Stop();
            ps.Clear();
        }
    }
}
