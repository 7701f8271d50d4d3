/*
 * Keeps a fixed table of achievements with their unlocked flags and looks entries up by the enum
 * member's name as a string. Unlocking marks the entry and reports it to Steam when Steam is
 * initialized and the entry is flagged for it. Otherwise it reports to the Galaxy manager if one
 * exists. It then saves achievement data. Menus read entries by index through GetAchievement or
 * the indexer, both of which return null outside the table, and get localised text through Name
 * and Description.
 */
using UnityEngine;
public class AchievementsManager
{
    public enum Achievement
    {
        ACH0,
        ACH1,
        ACH2,
        ACH3,
        ACH4,
        ACH5,
        ACH6,
        ACH7,
        ACH9,
        ACH11,
        ACH12,
        ACH13,
        ACH14,
        ACH15,
        ACH16,
        /// <summary>
        /// NONE is -1, so it stays apart from the 0-based values the other members get in order;
        /// both lookups still skip it explicitly.
        /// </summary>
        NONE = -1
    };

    public class Achievement_t
    {
        public Achievement m_achievementID;
        /// <summary>
        /// Holds localisation keys rather than display text; Name and Description resolve them
        /// through MainScr.GetString on every read.
        /// </summary>
        string m_strName;
        string m_strDescription;
        public bool m_bAchieved;
        /// <summary>
        /// Defaults to true in the constructor; when false, an unlock never goes to Steam and falls
        /// through to the Galaxy branch.
        /// </summary>
        public bool m_bSteamAchievement;

        /// <summary>
        /// Creates an Achievement
        /// </summary>
        /// <param name="achievementID">Achievement ID</param>
        /// <param name="name">Name</param>
        /// <param name="desc">Description</param>
        /// <param name="steamAchievement">Is it an achievement in Steam?</param>
        public Achievement_t(Achievement achievementID, string name, string desc, bool steamAchievement = true)
        {
            m_achievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
            m_bSteamAchievement = steamAchievement;
        }

        public string Name
        {
            get { return MainScr.GetString(m_strName); }
        }

        public string Description
        {
            get { return MainScr.GetString(m_strDescription); }
        }

        public bool Unlocked
        {
            get { return m_bAchieved; }
        }
    };

    /// <summary>
    /// Array order is the index order used by GetAchievement and the menu rows. There are 15
    /// entries, and all of them start locked when the manager is constructed.
    /// </summary>
    Achievement_t[] m_Achievements = new Achievement_t[] {
        new Achievement_t( Achievement.ACH0, "ac02", "acd02"),
        new Achievement_t( Achievement.ACH1, "ac03", "acd03"),
        new Achievement_t( Achievement.ACH2, "ac04", "acd04"),
        new Achievement_t( Achievement.ACH3, "ac05", "acd05"),
        new Achievement_t( Achievement.ACH4, "ac06", "acd06"),
        new Achievement_t( Achievement.ACH5, "ac07", "acd07"),
        new Achievement_t( Achievement.ACH6, "ac09", "acd09"),
        new Achievement_t( Achievement.ACH7, "ac10", "acd10"),
        new Achievement_t( Achievement.ACH9, "ac12", "acd12"),
        new Achievement_t( Achievement.ACH11, "ac14", "acd14"),
        new Achievement_t( Achievement.ACH12, "ac15", "acd15"),
        new Achievement_t( Achievement.ACH13, "ac16", "acd16"),
        new Achievement_t( Achievement.ACH14, "ac17", "acd17"),
        new Achievement_t( Achievement.ACH15, "ac18", "acd18"),
        new Achievement_t( Achievement.ACH16, "ac19", "acd19")
    };

    /// <summary>
    /// Set achievement status.
    /// </summary>
    /// <param name="achievementID">Achievement ID</param>
    /// <returns>True, if achievement ID found, false otherwise.</returns>
    public bool SetAchievement(string achievementID)
    {
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            Achievement_t item = m_Achievements[i];
            // The enum member name serves both as the lookup key and as the name sent to Steam or
            // Galaxy, so "ACH9" matches Achievement.ACH9 whatever its numeric value.
            string achName = item.m_achievementID.ToString();
            if (item.m_achievementID != Achievement.NONE && achName == achievementID)
            {
                //Don't update if there's no need.
                if (!item.m_bAchieved)
                {
                    item.m_bAchieved = true;
                    // Steam wins when it is initialized and the entry is a Steam achievement.
                    // Galaxy is used only otherwise. With neither available, only the local flag
                    // and the save happen.
                    if (SteamManager.Initialized && item.m_bSteamAchievement)
                    {
                        Steamworks.SteamUserStats.SetAchievement(achName);
                    }
                    else if (GalaxyManager.Instance != null)
                    {
                        GalaxyManager.Instance.SetAchievement(achName);
                    }
                    // Saving comes after the flag is set, so the saved data includes the new
                    // unlock; a repeated unlock still returns true but skips both the platform
                    // call and the save.
                    SaveLoad.SaveAchievementData();
                }
                return true;
            }
        }
        // Names not in the table, including null or empty strings, return false and change
        // nothing.
        return false;
    }

    /// <summary>
    /// Gets Achievement state.
    /// </summary>
    /// <param name="achievementID">Achievement ID</param>
    /// <returns>True, if achievement unlocked, false otherwise.</returns>
    public bool HasAchievement(string achievementID)
    {
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            Achievement_t item = m_Achievements[i];
            if (item.m_achievementID != Achievement.NONE && item.m_achievementID.ToString() == achievementID)
            {
                // Returns on the first match; each enum member appears once in the table.
                return item.m_bAchieved;
            }
        }
        return false;
    }

    public void SetAllAchieved(bool achieved)
    {
        for (int i = 0; i < m_Achievements.Length; i++)
        {
            // Changes only the local flags, with no Steam or Galaxy call, so platform state is
            // left as it was in both directions; the result is then saved.
            m_Achievements[i].m_bAchieved = achieved;
        }
        SaveLoad.SaveAchievementData();
    }

    public int ActivementCount
    {
        get
        {
            return m_Achievements.Length;
        }
    }

    /// <summary>
    /// Gets the achievement type
    /// </summary>
    /// <param name="i">Index</param>
    /// <returns>The achievement, or null if the index is invalid.</returns>
    public Achievement_t GetAchievement(int i)
    {
        // With 15 entries, -1 or 15 returns null, while 0 to 14 return the entry at that index.
        if (i < 0 || i >= m_Achievements.Length)
        {
            return null;
        }
        return m_Achievements[i];
    }

    public Achievement_t this[int i]
    {
        get
        {
            // Same bounds rule as GetAchievement, so callers must handle null rather than an
            // exception.
            if (i < 0 || i >= m_Achievements.Length)
            {
                return null;
            }
            return m_Achievements[i];
        }
    }
}
