using UnityEngine;
using Fungus;

//A gameobject for the item archive (that bellflower item collectible thing in the villager's church)
//It also manages the item icon that materialize on the left top corner (above the Fleur de lis)
public class ItemSparkle : BaseNPC {
    [Header("-Item Sparkle-")]
    public Sprite NotificationIcon; //What theIcon for the item that materialize on the left top corner (above the Fleur de lis)
    public string NotificationString; //What thetext for the item that materialize on the left top corner (above the Fleur de lis)
    public bool Bellflower;
    public bool ChurchArchive;
    public bool SilverCoin;
    public int ArchiveID; //What is the id of the archive entry to be unlocked
    public string TreasureID; //What is the id of the item that is gonna be added to the inventory
    public int DestroyFlag; //What is the flag to be checked to change the state of this gameObject

    public GameObject SparkleFxPrefab; //What's the prefab of the sparkle effect
    private GameObject SparkleFxInstance; //What's created by the sparkle effect
    private ItemSparkleFXController isfc; //GetComponent of the vanish effect of the vanish thingy , that vanishes when this gameobject is destroyed

    void Awake() {
        // Keeps the sparkle on layer 2, which is Unity's built-in Ignore Raycast layer.
        if (gameObject.layer != 2) {
            gameObject.layer = 2;
        }
        
        // Once its DestroyFlag is set to 1 the sparkle is collected and does not spawn again.
        if (GameData.current.MomoEvent[DestroyFlag] == 1) {
            Destroy(gameObject);
        }

        else {
            SparkleFxInstance = Instantiate(SparkleFxPrefab);
            SparkleFxInstance.transform.position = gameObject.transform.position;
            // The effect is parented here so it moves with the sparkle, and it is detached in
            // OnTalk so it can play its vanish after this object is destroyed.
            SparkleFxInstance.transform.SetParent(transform, true);

            isfc = SparkleFxInstance.GetComponent<ItemSparkleFXController>();
        }
    }
    
    public string getString() {
        return MainScr.GetString(NotificationString);
    }
    
    /// <summary>
    /// Gives the reward set by the flags. Bellflower, ChurchArchive and SilverCoin can combine;
    /// TreasureID is used only when none of them is set.
    /// </summary>
    public override void OnTalk() { //OnTalk adalah sebuah fungsi supaya ketika bertemu NPC , kita bisa mendengarkan apa yang NPC tsb say
        Inventory inv = GameData.inventory;
        ItemDB itemDB = GameData.itemDatabase;
        if (Bellflower) {
            inv.Add(itemDB.GetItem(101), false, 1);
        }

        if (ChurchArchive) {
            GameData.current.UnlockArchive(ArchiveID);
        }

        if (SilverCoin) {
            // Event 8 counts collected silver coins; the achievement unlocks at 20.
            GameData.current.MomoEvent[81]++;
            GameData.current.MomoEvent[8]++;
            if (GameData.current.MomoEvent[8] >= 20) {
                MainScr.achievementManager.SetAchievement("ACH12");
            }
        }

        else if (!Bellflower && !ChurchArchive && !SilverCoin) {
            inv.Add(itemDB.GetItem(TreasureID), false, 1);
        }

        Controller.setRumble(0.5f, 0.5f, 0.1f, 0);
        MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();
        // Sets the flag that Awake checks, so this pickup is gone on later loads.
        GameData.SetFlag(DestroyFlag, 1);
        ItemNotifications.SetNotification(getString(), NotificationIcon);

        if (SilverCoin) {
            // Replaces the plain notification with one that adds the coin count, such as "(5 /
            // 40)".
            ItemNotifications.SetNotification(getString() + " (" + GameData.current.MomoEvent[8] + " / 40)", NotificationIcon);
        }

        InputBoxPrompt.mode = 0;
        SparkleFxInstance.transform.parent = null;
        isfc.Vanish();
        Destroy(gameObject);
    }

    private void OnGUI() {
        if (MainScr.sys_debug == 1f) {
            string flag_text = "flag: " + DestroyFlag;

            Rect r = new Rect(0, 0, 300, 20);
            Rect r2 = new Rect(0, 0, 300, 20);
            Vector3 offset = new Vector3(0, 0.5f, 0);
            Vector3 l = MainScr.MainCameraObj.WorldToScreenPoint(transform.position + offset);
            r.x = l.x;
            r.y = Screen.height - l.y - r.height;
            r2.x = l.x;
            // A second label is drawn one pixel lower in black to act as a shadow under the white
            // label.
            r2.y = (1 + Screen.height) - l.y - r.height;
            GUI.color = Color.black;
            GUI.Label(r2, flag_text);
            GUI.color = Color.white;
            GUI.Label(r, flag_text);
        }
    }
}
