/*
 * Keeps one Galaxy SDK session alive for the whole game. The first instance survives scene loads.
 * When enabled, it initialises the SDK, creates the auth listener and asks for sign-in, then calls
 * GalaxyInstance.ProcessData every frame so that pending SDK work and listener callbacks get
 * handled. On auth success, the nested listener stores the user's GalaxyID and adds a
 * StatsAndAchievements component to this object. Achievement requests wait in a coroutine until
 * that component is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Galaxy.Api;
using static Galaxy.Api.GalaxyInstance;

public class GalaxyManager : MonoBehaviour
{
    /// <summary>
    /// Static so that the nested AuthenticationListener, which holds no reference to the manager,
    /// can reach it.
    /// </summary>
    public static GalaxyManager Instance;

    private StatsAndAchievements StatsAndAchievements;

    bool galaxyFullyInitialized = false;
    public bool GalaxyFullyInitialized { get { return galaxyFullyInitialized; } }

    readonly string clientID = "YOUR_CLIENT_ID";
    readonly string clientSecret = "YOUR_CLIENT_SECRET";

    /// <summary>
    /// Static for the same reason as Instance; it stays unset until OnAuthSuccess runs.
    /// </summary>
    static GalaxyID myGalaxyID;
    public GalaxyID MyGalaxyID { get { return myGalaxyID; } }

    public AuthenticationListener authListener;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Removes only this duplicate component, not its GameObject, so the instance already
            // kept stays the only one.
            Destroy(this);
            return;
        }
    }

    void OnEnable() {
        // Init runs first so that SignIn's call to User() has a set-up SDK, and the listener
        // exists before sign-in so the auth result can reach it.
        Init();
        ListenersInit();
        SignIn();
    }

    void Update()
    {
        GalaxyInstance.ProcessData();
    }
    
    void OnDisable() {
        ShutdownStatsAndAchievements();
        ListenersDispose();
    }

    void OnDestroy()
    {
        // Only the kept instance shuts the SDK down; a duplicate being destroyed must not end the
        // shared session.
        if (Instance != this) return;
        GalaxyInstance.Shutdown(true);
        Instance = null;
        Destroy(this);
    }

    private void ListenersInit()
    {
        if (authListener == null) authListener = new AuthenticationListener();
    }

    private void ListenersDispose()
    {
        if (authListener != null) authListener.Dispose();
    }

    public void StartStatsAndAchievements() {
        // Added only when absent, so repeated auth successes don't stack components.
        if (StatsAndAchievements == null) StatsAndAchievements = gameObject.AddComponent<StatsAndAchievements>();
    }

    public void ShutdownStatsAndAchievements() {
        if (StatsAndAchievements != null) Destroy(StatsAndAchievements);
    }    

    private void Init()
    {
        InitParams initParams = new InitParams(clientID, clientSecret);

        try
        {
            GalaxyInstance.Init(initParams);
            // Stays false whenever Init throws, so callers can tell a failed start from a working
            // one.
            galaxyFullyInitialized = true;
        }
        catch (Error error)
        {
            Debug.LogWarning("Init failed for reason " + error);
            galaxyFullyInitialized = false;
        }
    }

    private void SignIn()
    {
        try
        {
            GalaxyInstance.User().SignInGalaxy();
        }
        catch (Error error)
        {
            Debug.LogWarning("SignIn failed for reason " + error);
        }
    }

    public bool IsSignedIn()
    {
        bool signedIn = false;

        try
        {
            // A thrown error leaves signedIn false, so callers treat any failed query as not
            // signed in.
            signedIn = GalaxyInstance.User().SignedIn();
        }
        catch (Error error)
        {
            Debug.LogWarning("Could not check user signed in status for reason " + error);
        }

        return signedIn;
    }

    public bool IsLoggedOn()
    {
        bool logged = false;

        try
        {
            logged = GalaxyInstance.User().IsLoggedOn();
        }
        catch (Error error)
        {
            Debug.LogWarning("Could not check user logged on status for reason " + error);
        }

        return logged;
    }

    /// <summary>
    /// Seconds of Time.time that an achievement request keeps waiting before it gives up.
    /// </summary>
    const float ACHIEVEMENT_TIMEOUT = 120f;

    public void SetAchievement(string apiKey)
    {
        StartCoroutine(_SetAchievement(apiKey));
    }

    IEnumerator _SetAchievement(string apiKey)
    {
        float startTime = Time.time;
        // Checks readiness every fifth frame. For example, if things are ready at 3 s the key is
        // sent then; if nothing is ready after 120 s the loop stops.
        while (AchievementsReady() == false){ //wait until everything is ready
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;

            if (Time.time - startTime > ACHIEVEMENT_TIMEOUT)
            {
                break;
            }
        }

        // Rechecked after the loop, so a request that timed out is dropped without being sent.
        if (AchievementsReady())
        {
            StatsAndAchievements.SetAchievement(apiKey);
        }
    }

    bool AchievementsReady()
    {
        // IsSignedIn runs first, and the null check comes before Ready(), so Ready is never called
        // on a missing component.
        return IsSignedIn() && StatsAndAchievements != null && StatsAndAchievements.Ready();
    }

    public class AuthenticationListener : GlobalAuthListener
    {
        public override void OnAuthSuccess()
        {
            myGalaxyID = GalaxyInstance.User().GetGalaxyID();
            GalaxyManager.Instance.StartStatsAndAchievements();
        }

        public override void OnAuthFailure(FailureReason failureReason)
        {
            Debug.LogWarning("Failed to sign in for reason " + failureReason);
        }

        public override void OnAuthLost()
        {
            Debug.LogWarning("Authorization lost");
        }
    }
}
