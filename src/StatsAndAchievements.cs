using Galaxy.Api;
using UnityEngine;

/// <summary>
/// Galaxy stats and achievements for the signed-in user, added by GalaxyManager after sign-in. It
/// requests the user's stats on enable; Ready once they have arrived, and SetAchievement unlocks one
/// and stores the change.
/// </summary>
public class StatsAndAchievements : MonoBehaviour
{
    private bool requested;
    private bool retrieved;
    private RetrieveListener retrieveListener;
    private StoreListener storeListener;

    void OnEnable()
    {
        retrieveListener = new RetrieveListener(this);
        storeListener = new StoreListener();
        RequestStats();
    }

    void OnDisable()
    {
        if (retrieveListener != null) retrieveListener.Dispose();
        if (storeListener != null) storeListener.Dispose();
        retrieveListener = null;
        storeListener = null;
        requested = false;
        retrieved = false;
    }

    void RequestStats()
    {
        if (GalaxyManager.Instance == null || !GalaxyManager.Instance.IsSignedIn())
            return;
        try
        {
            GalaxyInstance.Stats().RequestUserStatsAndAchievements();
            requested = true;
        }
        catch (GalaxyInstance.Error error)
        {
            Debug.LogWarning("Could not request stats and achievements for reason " + error);
        }
    }

    /// <summary>
    /// True once the signed-in user's stats have arrived; asks for them again if no request is out.
    /// </summary>
    public bool Ready()
    {
        if (!requested)
            RequestStats();
        return retrieved && GalaxyManager.Instance != null && GalaxyManager.Instance.IsSignedIn();
    }

    public void SetAchievement(string apiKey)
    {
        try
        {
            GalaxyInstance.Stats().SetAchievement(apiKey);
            GalaxyInstance.Stats().StoreStatsAndAchievements();
        }
        catch (GalaxyInstance.Error error)
        {
            Debug.LogWarning("Could not set achievement " + apiKey + " for reason " + error);
        }
    }

    class RetrieveListener : GlobalUserStatsAndAchievementsRetrieveListener
    {
        readonly StatsAndAchievements owner;

        public RetrieveListener(StatsAndAchievements owner) { this.owner = owner; }

        public override void OnUserStatsAndAchievementsRetrieveSuccess(GalaxyID userID)
        {
            owner.retrieved = true;
        }

        public override void OnUserStatsAndAchievementsRetrieveFailure(GalaxyID userID, FailureReason failureReason)
        {
            // A later Ready call asks again.
            owner.requested = false;
            Debug.LogWarning("Stats and achievements not retrieved for reason " + failureReason);
        }
    }

    class StoreListener : GlobalStatsAndAchievementsStoreListener
    {
        public override void OnUserStatsAndAchievementsStoreSuccess() { }

        public override void OnUserStatsAndAchievementsStoreFailure(FailureReason failureReason)
        {
            Debug.LogWarning("Stats and achievements not stored for reason " + failureReason);
        }
    }
}
