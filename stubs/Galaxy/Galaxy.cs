// Stand-in for the GOG Galaxy SDK's C# API (Galaxy.Api): Init works, sign-in fails (no account here); callbacks come on ProcessData.
using System;
using System.Collections.Generic;

namespace Galaxy.Api
{
    public class InitParams
    {
        public string clientID, clientSecret, configFilePath;

        public InitParams(string clientID, string clientSecret, string configFilePath = ".")
        {
            this.clientID = clientID;
            this.clientSecret = clientSecret;
            this.configFilePath = configFilePath;
        }
    }

    public class GalaxyID
    {
        readonly ulong id;
        public GalaxyID(ulong id) { this.id = id; }
        public override string ToString() { return id.ToString(); }
    }

    public static class GalaxyInstance
    {
        public class Error : Exception { public Error(string message) : base(message) { } }
        public class InvalidStateError : Error { public InvalidStateError(string message) : base(message) { } }

        internal static bool initialized;
        internal static readonly List<object> listeners = new List<object>();
        internal static readonly Queue<Action> pending = new Queue<Action>();
        static readonly IUser user = new IUser();
        static readonly IStats stats = new IStats();

        /// <summary>
        /// Ignores initParams and only marks the peer usable in this stub; the Galaxy SDK uses the
        /// client ID and secret to authorise the game.
        /// </summary>
        public static void Init(InitParams initParams) { initialized = true; }

        public static void Shutdown(bool unloadModule)
        {
            initialized = false;
            user.signedIn = false;
            pending.Clear();
        }

        /// <summary>Delivers the callbacks posted before this call to the listeners registered now.</summary>
        public static void ProcessData()
        {
            if (!initialized) return;
            for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
        }

        public static IUser User() { Check(); return user; }
        public static IStats Stats() { Check(); return stats; }

        internal static void Check()
        {
            if (!initialized) throw new InvalidStateError("Galaxy Peer not initialized");
        }

        internal static void Post<T>(Action<T> call) where T : class
        {
            pending.Enqueue(() =>
            {
                foreach (object l in listeners.ToArray())
                    if (l is T t && listeners.Contains(l)) call(t);
            });
        }
    }

    public class IUser
    {
        /// <summary>Stand-in knob: whether a Galaxy account can sign in here. None by default.</summary>
        public static bool signInSucceeds;
        internal bool signedIn;

        internal IUser() { }

        /// <summary>
        /// requireOnline is ignored and nothing is contacted: the outcome is signInSucceeds, false
        /// by default, so every sign-in here ends in OnAuthFailure at a later ProcessData, and
        /// OnAuthLost is never sent.
        /// </summary>
        public void SignInGalaxy(bool requireOnline = false)
        {
            GalaxyInstance.Check();
            bool ok = signInSucceeds;
            GalaxyInstance.pending.Enqueue(() => signedIn = ok);
            if (ok) GalaxyInstance.Post<IAuthListener>(l => l.OnAuthSuccess());
            else GalaxyInstance.Post<IAuthListener>(l => l.OnAuthFailure(IAuthListener.FailureReason.FAILURE_REASON_GALAXY_SERVICE_NOT_SIGNED_IN));
        }

        public bool SignedIn() { GalaxyInstance.Check(); return signedIn; }
        public bool IsLoggedOn() { GalaxyInstance.Check(); return signedIn; }
        /// <summary>
        /// Gives a fixed ID while signed in and 0 otherwise, where the SDK gives the signed-in
        /// account's own ID.
        /// </summary>
        public GalaxyID GetGalaxyID() { GalaxyInstance.Check(); return new GalaxyID(signedIn ? 0x0100000000000001UL : 0); }
    }

    public class IStats
    {
        /// <summary>Stand-in: the achievements set and not cleared, for a run to read back.</summary>
        public static readonly HashSet<string> achieved = new HashSet<string>();

        internal IStats() { }

        static void CheckSignedIn()
        {
            if (!GalaxyInstance.User().SignedIn()) throw new GalaxyInstance.InvalidStateError("User not signed in");
        }

        /// <summary>
        /// Posts success without contacting any service; no failure callback is ever posted, here
        /// or in StoreStatsAndAchievements.
        /// </summary>
        public void RequestUserStatsAndAchievements(GalaxyID userID = null)
        {
            CheckSignedIn();
            var id = GalaxyInstance.User().GetGalaxyID();
            GalaxyInstance.Post<IUserStatsAndAchievementsRetrieveListener>(l => l.OnUserStatsAndAchievementsRetrieveSuccess(userID ?? id));
        }

        public void SetAchievement(string name) { CheckSignedIn(); achieved.Add(name); }

        public void StoreStatsAndAchievements()
        {
            CheckSignedIn();
            GalaxyInstance.Post<IStatsAndAchievementsStoreListener>(l => l.OnUserStatsAndAchievementsStoreSuccess());
        }
    }

    /// <summary>A listener the Global* classes register on creation and unregister on Dispose.</summary>
    public abstract class GalaxyListener : IDisposable
    {
        protected void Register() { GalaxyInstance.listeners.Add(this); }
        public virtual void Dispose() { GalaxyInstance.listeners.Remove(this); }
    }

    public abstract class IAuthListener : GalaxyListener
    {
        public enum FailureReason
        {
            FAILURE_REASON_UNDEFINED, FAILURE_REASON_GALAXY_SERVICE_NOT_AVAILABLE, FAILURE_REASON_GALAXY_SERVICE_NOT_SIGNED_IN,
            FAILURE_REASON_CONNECTION_FAILURE, FAILURE_REASON_NO_LICENSE, FAILURE_REASON_INVALID_CREDENTIALS,
            FAILURE_REASON_GALAXY_NOT_INITIALIZED, FAILURE_REASON_EXTERNAL_SERVICE_FAILURE
        }
        public abstract void OnAuthSuccess();
        public abstract void OnAuthFailure(FailureReason failureReason);
        public abstract void OnAuthLost();
    }

    public abstract class GlobalAuthListener : IAuthListener { protected GlobalAuthListener() { Register(); } }

    public abstract class IUserStatsAndAchievementsRetrieveListener : GalaxyListener
    {
        public enum FailureReason { FAILURE_REASON_UNDEFINED, FAILURE_REASON_CONNECTION_FAILURE }
        public abstract void OnUserStatsAndAchievementsRetrieveSuccess(GalaxyID userID);
        public abstract void OnUserStatsAndAchievementsRetrieveFailure(GalaxyID userID, FailureReason failureReason);
    }

    public abstract class GlobalUserStatsAndAchievementsRetrieveListener : IUserStatsAndAchievementsRetrieveListener
    {
        protected GlobalUserStatsAndAchievementsRetrieveListener() { Register(); }
    }

    public abstract class IStatsAndAchievementsStoreListener : GalaxyListener
    {
        public enum FailureReason { FAILURE_REASON_UNDEFINED, FAILURE_REASON_CONNECTION_FAILURE }
        public abstract void OnUserStatsAndAchievementsStoreSuccess();
        public abstract void OnUserStatsAndAchievementsStoreFailure(FailureReason failureReason);
    }

    public abstract class GlobalStatsAndAchievementsStoreListener : IStatsAndAchievementsStoreListener
    {
        protected GlobalStatsAndAchievementsStoreListener() { Register(); }
    }
}
