using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam API once for the whole run and keeps it serviced. Initialized is true only when
/// SteamAPI.Init succeeded (it fails without a running Steam client); then the callbacks run every
/// frame, and the API is shut down when the holder is destroyed.
/// </summary>
[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;
    private bool initialized;

    public static bool Initialized
    {
        get { return instance != null && instance.initialized; }
    }

    void Awake()
    {
        if (instance != null)
        {
            // A second holder (a scene loaded twice) removes only itself.
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        try
        {
            initialized = SteamAPI.Init();
        }
        catch (System.DllNotFoundException e)
        {
            Debug.LogWarning("[STEAM] Steam API library not found: " + e.Message);
            initialized = false;
        }
        if (!initialized)
            Debug.LogWarning("[STEAM] SteamAPI.Init() failed; is the Steam client running?");
    }

    void Update()
    {
        if (initialized)
            SteamAPI.RunCallbacks();
    }

    void OnDestroy()
    {
        if (instance != this)
            return;
        instance = null;
        if (initialized)
            SteamAPI.Shutdown();
        initialized = false;
    }
}
