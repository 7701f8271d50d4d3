using UnityEngine;

namespace Player
{
    /// <summary>
    /// Achievements and the store services: SteamManager and GalaxyManager on persistent objects
    /// (both keep themselves with DontDestroyOnLoad); in ChurchA a silver coin (ItemSparkle, whose
    /// count unlocks ACH12) and the mystery gift NPC.
    /// </summary>
    public static partial class Scenes
    {
        static void StoreServices()
        {
            Obj("SteamManager", null, typeof(SteamManager));
            Obj("GalaxyManager", null, typeof(GalaxyManager));
        }

        static void AchievementObjects()
        {
            SilverCoin(new Vector3(2f, 0f, Z), 400);
            MysteryGiftNPC gift = Npc<MysteryGiftNPC>("MysteryGift", new Vector3(31f, 0f, Z), new Vector3(2f, 2f, 4f), "prompt_01");
            gift.Momo3 = true;
        }

        /// <summary>A silver coin to pick up (Interact), gone for good once flag destroyFlag is set.</summary>
        static void SilverCoin(Vector3 pos, int destroyFlag)
        {
            ItemSparkle s = Npc<ItemSparkle>("SilverCoin", pos, new Vector3(1f, 2f, 4f), "prompt_01");
            s.SilverCoin = true;
            s.NotificationString = "itemget_silvercoin";
            s.DestroyFlag = destroyFlag;
            s.SparkleFxPrefab = SparkleFx("SparkleFx");
        }
    }
}
