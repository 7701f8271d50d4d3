/*
 * Holds one game's save state: event flags, archive unlocks, map discovery, player stats and play
 * time, while the inventory, item database and shop list sit in static fields shared by every
 * instance. The constructor sizes the arrays, fills the archive table, creates the static item
 * database and registers every item, then builds the inventory and the shops, gives the starting
 * item and clears the map. Shops and the starting inventory look items up by string key, so
 * DefineItems must run before DefineShops and ResetInventory. ResetData brings stats, inventory,
 * event flags and archives back to new-game values but leaves mapDiscoveryData alone;
 * ResetMapDiscovery clears that separately.
 */
using UnityEngine;
using System.Collections.Generic;
using Fungus;

public class GameData
{

    /// <summary>
    /// The instance that static callers work on; SetFlag writes through it, so it must be assigned
    /// before SetFlag is called. The constructor does not assign it.
    /// </summary>
    public static GameData current;

    /// <summary>
    /// Each GameData construction replaces these three static objects, so creating a second
    /// instance discards the inventory, item database and shops the first one set up.
    /// </summary>
    public static Inventory inventory;
    public static ItemDB itemDatabase;
    public static List<ItemShop> itemShops;

    /// <summary>
    /// Indexed [x, y] with x below MapData.mapWidth and y below MapData.mapHeight;
    /// ResetMapDiscovery sets every cell to 0.
    /// </summary>
    public int[,] mapDiscoveryData;

    public string scene_name;
    public Vector3 player_pos;
    public float player_money;
    public int player_xp;
    public int player_maxxp;
    public float play_time;
    public float player_maxhp = 300f;
    public float player_maxsp = 200f;
    public float phys_defense = 5f;
    public float mag_defense = 10f;
    public float phys_attack = 5f;
    public float mag_attack = 5f;
    public int player_level = 5;

    /// <summary>
    /// Needs MainScr.PlayerObj to exist with a Platformer3D component, because ResetInventory,
    /// called near the end, reads it; building GameData before the player object exists fails
    /// there.
    /// </summary>
    public GameData()
    {
        MonoBehaviour.print("GameData init");
        // Sized from maxEvents when the object is built, so a later change to maxEvents does not
        // resize existing arrays.
        MomoEvent = new int[maxEvents];
        archiveData = new ArchiveData[maxArchives];
        
        mapDiscoveryData = new int[MapData.mapWidth, MapData.mapHeight];

        // Runs after archiveData is allocated, since DefineArchives loops over its length.
        DefineArchives();
        
        itemDatabase = new ItemDB();
        DefineItems();
        inventory = new Inventory();
        itemShops = new List<ItemShop>();
        DefineShops();
        ResetInventory();

        ResetMapDiscovery();
    }

    /// <summary>
    /// Event flag values indexed by event number, written through SetFlag and cleared by
    /// ResetEvents.
    /// </summary>
    public int[] MomoEvent { get; set; }
    /// <summary>
    /// ResetEvents loops to a literal 512 rather than this field, so the two agree only while this
    /// stays 512.
    /// </summary>
    public static int maxEvents = 512;

    public static int maxArchives = 30;

    /// <summary>
    /// A negative ev is ignored silently, while an ev at or above the array length throws
    /// IndexOutOfRangeException. For example SetFlag(-1, 3) does nothing and SetFlag(512, 3) throws
    /// with the default size.
    /// </summary>
    public static void SetFlag(int ev, int value)
    {
        if (ev >= 0)
        {
            current.MomoEvent[ev] = value;
        }
    }
    
    /// <summary>
    /// Map discovery is not cleared here, so a caller wanting a full new game must also call
    /// ResetMapDiscovery.
    /// </summary>
    public void ResetData()
    {
        Debug.Log("Current loaded GameData reset");
        scene_name = string.Empty;
        player_pos = Vector3.zero;
        player_money = 0f;
        player_maxhp = 300;
        player_maxsp = 200;
        phys_defense = 2;
        mag_defense = 6;
        player_level = 5;
        player_xp = 0;
        // Must follow the assignment of player_level, since the XP needed is computed from the
        // level just set (level 5 here).
        player_maxxp = StatCalc.GetXPRequiredForLevelUp(player_level);
        phys_attack = 5;
        mag_attack = 5;
        play_time = 0;
        
        // Puts the selection back on slot 0 before ResetInventory equips the starting item into
        // that same slot.
        inventory.selectedActive = 0;

        // The static counter and play_time are both zeroed; the counter is kept separately from
        // this object, so clearing only play_time would leave it running from its old value.
        PlaytimeCounter.playtime = 0f;
        MainScr.PlayerObj.GetComponent<Platformer3D>().SwordID = 0;

        ResetInventory();
        ResetEvents();
        ResetArchives();
    }

    /// <summary>
    /// Empties the inventory, equips the "bellflower" definition in active slot 0, then has the
    /// player's Platformer3D recompute its attributes and redraw its equipment so stats and display
    /// match the new contents.
    /// </summary>
    public void ResetInventory()
    {
        inventory.RemoveAll();
        inventory.EquipActive(itemDatabase.GetItem("bellflower"), 0);

        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateEquipDisplay();
    }

    /// <summary>
    /// Loops over the MapData dimensions, not the array's own, so those constants must still match
    /// the size chosen in the constructor.
    /// </summary>
    public void ResetMapDiscovery()
    {
        for (int i = 0; i < MapData.mapWidth; i++)
            for (int j = 0; j < MapData.mapHeight; j++)
                mapDiscoveryData[i, j] = 0;

        // Raised after the grid is zeroed, so listeners of "ResetMapData" that read
        // mapDiscoveryData see the cleared values.
        EventManager.TriggerEvent("ResetMapData");
    }

    /// <summary>
    /// Clears flags 0 through 511 except index 161, which keeps its value across a reset.
    /// </summary>
    public void ResetEvents()
    {
        for (int i = 0; i < 512; i++)
        {
            if (i == 161)
                continue;

            MomoEvent[i] = 0;
        }
    }

    /// <summary>
    /// Registers each definition under a numeric id and a string key. The comments group ids into
    /// ranges, but ids such as 120 (key item), 421 to 424, 500, 601, 602 and 900 sit outside the
    /// group they appear under. Some calls pass icons to the item constructor and others pass them
    /// to AddItemDef as extra arguments.
    /// </summary>
    public void DefineItems()
    {
        HUDMain hud = MainScr.GameHUDObj.GetComponent<HUDMain>();

        itemDatabase.AddItemDef(900, "condtest", new ItemConditionTest());

        //Generic Item
        itemDatabase.AddItemDef(100, "generic", new ItemDefinition("Generic Item", "No description.", null, -1));

        //Consumable Items 100-199
        itemDatabase.AddItemDef(101, "bellflower", new ItemBellFlower("Bellflower", "Heals 10 HP probably.", MainScr.GetItemIcon(30), MainScr.GetItemIcon(25)));
        // Here the two icons go to AddItemDef while the description object gets null, unlike the
        // bellflower line above where icons go into the item constructor.
        itemDatabase.AddItemDef(102, "azurina", new ItemAzurina("Azurina", "Attack up", null), MainScr.GetItemIcon(32), MainScr.GetItemIcon(27));
        itemDatabase.AddItemDef(103, "freesia", new ItemFreesia("Freesia", "AOE", null), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(104, "magicarrow", new ItemMagicArrow(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(105, "laser", new ItemLaser(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(106, "ivorybellflower", new ItemIvoryBellflower("IvoryBellflower", "Heals 10 HP probably.", MainScr.GetItemIcon(30), MainScr.GetItemIcon(25)));
        itemDatabase.AddItemDef(108, "stainedazurina", new ItemStainedAzurina("Stained Azurina", "Attack up but lose HP", null), MainScr.GetItemIcon(32), MainScr.GetItemIcon(27));
        itemDatabase.AddItemDef(109, "thunder", new ItemThunder(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(110, "bone", new ItemBone(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(111, "curepoison", new ItemCurePoison(), MainScr.GetItemIcon(32), MainScr.GetItemIcon(27));
        itemDatabase.AddItemDef(112, "fullrestore", new ItemFullRestore(), MainScr.GetItemIcon(30), MainScr.GetItemIcon(25));
        itemDatabase.AddItemDef(113, "cureall", new ItemCureAll(), MainScr.GetItemIcon(32), MainScr.GetItemIcon(27));
        itemDatabase.AddItemDef(114, "fullrestorecursed", new ItemFullRestoreCursed(), MainScr.GetItemIcon(30), MainScr.GetItemIcon(25));
        itemDatabase.AddItemDef(115, "devoirdrop", new ItemDevoirDrop(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(116, "multislash", new ItemMultiSlash());
        itemDatabase.AddItemDef(117, "dashslash", new ItemDashSlash());
        itemDatabase.AddItemDef(118, "swordrain", new ItemSwordRain(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(119, "parry", new ItemParry());
        itemDatabase.AddItemDef(121, "saoradrop", new ItemSaoraDrop(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(122, "frikkadrop", new ItemFrikkaDrop());
        itemDatabase.AddItemDef(123, "fatalsurvive", new ItemFatalSurvive());
        itemDatabase.AddItemDef(124, "flameburst", new ItemFlameBurst(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(125, "harina", new ItemHarina(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(126, "dragonbite", new ItemDragonBite(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
		itemDatabase.AddItemDef(127, "dragonbite2", new ItemDragonBite2());
        
        //Equip Items 400-599
        itemDatabase.AddItemDef(400, "attackup", new ItemAttackUp());
        itemDatabase.AddItemDef(401, "moremunny", new ItemMoreMunny());
        itemDatabase.AddItemDef(402, "healonkill", new ItemHealOnKill());
        itemDatabase.AddItemDef(403, "killingblow", new ItemKillingBlow());
        itemDatabase.AddItemDef(404, "sonicspeed", new ItemSonicSpeed());
        itemDatabase.AddItemDef(405, "moremunny2", new ItemMoreMunny2());
        itemDatabase.AddItemDef(406, "hpregen", new ItemHPRegen());
        itemDatabase.AddItemDef(407, "annoyingbell", new ItemAnnoyingBell());
        itemDatabase.AddItemDef(408, "hyperarmor", new ItemHyperArmor());
        itemDatabase.AddItemDef(409, "actattackup", new ItemActAttackUp());
        itemDatabase.AddItemDef(410, "defenseup", new ItemDefenseUp());
        itemDatabase.AddItemDef(411, "aoehit", new ItemAOEHit());
        itemDatabase.AddItemDef(412, "crescentslash", new ItemCrescentSlash());
        itemDatabase.AddItemDef(413, "lis1drop", new ItemLis1Drop());
        itemDatabase.AddItemDef(414, "lis2drop", new ItemLis2Drop());
        itemDatabase.AddItemDef(415, "physdefenseup", new ItemPhysDefenseUp());
        itemDatabase.AddItemDef(416, "magdefbonus", new ItemMagDefBonus());
        itemDatabase.AddItemDef(417, "xpup", new ItemXPUp());
        itemDatabase.AddItemDef(418, "xpupplus", new ItemXPUpPlus());
        itemDatabase.AddItemDef(419, "insanemode", new ItemInsaneMode());
        itemDatabase.AddItemDef(420, "crescentslash2", new ItemCrescentSlash2());
        itemDatabase.AddItemDef(421, "driedbellflower", new ItemDriedBellflower(), MainScr.GetItemIcon(30), MainScr.GetItemIcon(25));
        itemDatabase.AddItemDef(422, "purehealplus", new ItemPureHealPlus());
        itemDatabase.AddItemDef(423, "poemedrop", new ItemPoemeDrop(), MainScr.GetItemIcon(31), MainScr.GetItemIcon(26));
        itemDatabase.AddItemDef(424, "parusheedrop", new ItemParusheeDrop(), MainScr.GetItemIcon(32), MainScr.GetItemIcon(27));

        //Key Items
        itemDatabase.AddItemDef(120, "almuitem", new ItemAlmuItem(), MainScr.GetItemIcon(0));
        itemDatabase.AddItemDef(300, "pendant", new ItemKey("Fish Pendant", "Blub blub.", null));
        itemDatabase.AddItemDef(301, "churchkey", new ItemChurchKey(), MainScr.GetItemIcon(1));
        itemDatabase.AddItemDef(302, "sword", new ItemSword(), MainScr.GetItemIcon(18));
        itemDatabase.AddItemDef(303, "cross", new ItemCross(), MainScr.GetItemIcon(9));
        itemDatabase.AddItemDef(304, "pendant", new ItemPendant());
        itemDatabase.AddItemDef(305, "churchkey2", new ItemChurchKey2(), MainScr.GetItemIcon(1));
        itemDatabase.AddItemDef(306, "diary", new ItemDiary(), MainScr.GetItemIcon(10));
        itemDatabase.AddItemDef(307, "gardenkey", new ItemGardenKey(), MainScr.GetItemIcon(3));
        itemDatabase.AddItemDef(308, "inkcrystal", new ItemInkCrystal(), MainScr.GetItemIcon(4));
        itemDatabase.AddItemDef(309, "thiefkey", new ItemThiefKey(), MainScr.GetItemIcon(2));
        itemDatabase.AddItemDef(310, "mapleleaf", new ItemMapleLeaf());
        itemDatabase.AddItemDef(311, "cellarkey5f", new ItemCellarKey5F(), MainScr.GetItemIcon(7));
        itemDatabase.AddItemDef(312, "cellarkey2f", new ItemCellarKey2F(), MainScr.GetItemIcon(8));
        itemDatabase.AddItemDef(313, "cellarkey3f", new ItemCellarKey3F(), MainScr.GetItemIcon(6));
        itemDatabase.AddItemDef(314, "cellarkey1f", new ItemCellarKey1F(), MainScr.GetItemIcon(5));
        itemDatabase.AddItemDef(315, "royalremains", new ItemRoyalRemains(), MainScr.GetItemIcon(11));
        itemDatabase.AddItemDef(316, "itemthrust", new ItemThrust(), MainScr.GetItemIcon(15));
        itemDatabase.AddItemDef(317, "itemsuper", new ItemSuper(), MainScr.GetItemIcon(16));
        itemDatabase.AddItemDef(318, "itemdash", new ItemDash(), MainScr.GetItemIcon(14));
        itemDatabase.AddItemDef(319, "itemuppercut", new ItemUppercut(), MainScr.GetItemIcon(13));
        itemDatabase.AddItemDef(320, "swordblack", new ItemSwordBlack(), MainScr.GetItemIcon(19));
        itemDatabase.AddItemDef(321, "sworddevoir", new ItemSwordDevoir(), MainScr.GetItemIcon(20));
        itemDatabase.AddItemDef(322, "ladle", new ItemLadle(), MainScr.GetItemIcon(21));
        itemDatabase.AddItemDef(323, "idol", new ItemIdol(), MainScr.GetItemIcon(17));
        itemDatabase.AddItemDef(324, "fennelsword", new ItemFennel(), MainScr.GetItemIcon(24));
        itemDatabase.AddItemDef(325, "momoleaf", new ItemMomoLeaf(), MainScr.GetItemIcon(23));

        itemDatabase.AddItemDef(500, "silvercoin", new ItemSilverCoin(), MainScr.GetItemIcon(22));

        itemDatabase.AddItemDef(601, "noxp", new ItemNoXP());
        itemDatabase.AddItemDef(602, "beacon", new ItemBeacon());
    }

    /// <summary>
    /// Holds maxArchives entries (30); filled by DefineArchives in the constructor.
    /// </summary>
    public ArchiveData[] archiveData;

    /// <summary>
    /// A struct, so code elsewhere that reads an element into a local and changes that copy leaves
    /// the array unchanged; this class edits entries in place through archiveData[i].
    /// </summary>
    public struct ArchiveData
    {
        public string name;
        public string description;
        public bool unlocked;

        /// <summary>
        /// Not used by DefineArchives, which sets the fields of the existing array elements
        /// directly.
        /// </summary>
        public ArchiveData(string name, string description)
        {
            this.name = name;
            this.description = description;
            this.unlocked = false;
        }
    }

    public void DefineArchives()
    {
        for (int i = 0; i < archiveData.Length; i++)
        {
            // Builds two-digit, one-based key strings: i = 0 gives "archive_name01" and i = 29
            // gives "archive_name30". Values 100 and up would give three digits.
            archiveData[i].name = string.Format("archive_name{0}", (i + 1).ToString("D2"));
            archiveData[i].description = string.Format("archive_text{0}", (i + 1).ToString("D2"));
            archiveData[i].unlocked = false;
        }
    }

    /// <summary>
    /// Clears only the unlocked flags; names and descriptions set by DefineArchives stay.
    /// </summary>
    public void ResetArchives()
    {
        for (int i = 0; i < archiveData.Length; i++)
        {
            archiveData[i].unlocked = false;
        }
    }

    /// <summary>
    /// An out-of-range index changes nothing, yet the completion check still runs. The achievement
    /// is requested on every call made while all entries are unlocked, not only on the call that
    /// unlocks the last one.
    /// </summary>
    public void UnlockArchive(int index)
    {
        if (index >= 0 && index < archiveData.Length)
            archiveData[index].unlocked = true;

        if (IsFullyUnlocked() == true)
            MainScr.achievementManager.SetAchievement("ACH9");
    }

    /// <summary>
    /// Goes through UnlockArchive one index at a time, so with 30 archives the completion check
    /// runs 30 times and passes first on the last index.
    /// </summary>
    public void UnlockAllArchives()
    {
        for (int i = 0; i < archiveData.Length; i++)
        {
            UnlockArchive(i);
        }
    }

    /// <summary>
    /// Returns false at the first locked entry; for an empty array the loop never runs and it
    /// returns true.
    /// </summary>
    public bool IsFullyUnlocked()
    {
        for (int i = 0; i < archiveData.Length; i++)
        {
            if (archiveData[i].unlocked == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Builds nine shops and appends them to the static list. Shop ids (0, 1, 5, 8, 2, 3, 4, 6, 7)
    /// do not match list positions, so shops must be fetched with GetShop, not by index. Every item
    /// key used here has to be registered in DefineItems.
    /// </summary>
    public void DefineShops()
    {
        ItemShop testShop = new ItemShop( 0, "shop_dia01", "shop_dia02", "shop_dia03" );
        //Allocate shop items
        testShop.AddItem(itemDatabase.GetItem("bellflower"), 10);
        testShop.AddItem(itemDatabase.GetItem("attackup"), 20);
        testShop.AddItem(itemDatabase.GetItem("moremunny"), 50);

        itemShops.Add(testShop);

        ItemShop testShop2 = new ItemShop( 1, "shop_dia01", "shop_dia02", "shop_dia03" );
        testShop2.AddItem(itemDatabase.GetItem("bellflower"), 10);
        testShop2.AddItem(itemDatabase.GetItem("fullrestore"), 20);
        testShop2.AddItem(itemDatabase.GetItem("cureall"), 35);

        itemShops.Add(testShop2);

        ItemShop testShop3 = new ItemShop( 5, "shop_dia01", "shop_dia02", "almu_dia15" );
        testShop3.AddItem(itemDatabase.GetItem("ivorybellflower"), 2);
        testShop3.AddItem(itemDatabase.GetItem("driedbellflower"), 2);
        testShop3.AddItem(itemDatabase.GetItem("fatalsurvive"), 3);
        testShop3.AddItem(itemDatabase.GetItem("xpup"), 7);
        
        itemShops.Add(testShop3);

        ItemShop testShop4 = new ItemShop( 8, "shop_dia01", "shop_dia02", "cam_dia45" );
        testShop4.AddItem(itemDatabase.GetItem("fatalsurvive"), 2);
        testShop4.AddItem(itemDatabase.GetItem("cureall"), 1);
        testShop4.AddItem(itemDatabase.GetItem("physdefenseup"), 4);
        
        itemShops.Add(testShop4);
        
        ItemShop testShop5 = new ItemShop( 2, "shop_dia01", "shop_dia02", "shop_dia03" );
        testShop5.AddItem(itemDatabase.GetItem("healonkill"), 3);
        testShop5.AddItem(itemDatabase.GetItem("devoirdrop"), 1);
        
        itemShops.Add(testShop5);

        ItemShop testShop6 = new ItemShop( 3, "shop_dia01", "shop_dia02", "shop_dia03" );
        testShop6.AddItem(itemDatabase.GetItem("healonkill"), 3);
        testShop6.AddItem(itemDatabase.GetItem("devoirdrop"), 1);
        testShop6.AddItem(itemDatabase.GetItem("hyperarmor"), 3);
        testShop6.AddItem(itemDatabase.GetItem("hpregen"), 4);
        
        itemShops.Add(testShop6);

        ItemShop testShop7 = new ItemShop( 4, "shop_dia01", "shop_dia02", "shop_dia03" );
        testShop7.AddItem(itemDatabase.GetItem("healonkill"), 3);
        testShop7.AddItem(itemDatabase.GetItem("devoirdrop"), 1);
        testShop7.AddItem(itemDatabase.GetItem("hyperarmor"), 3);
        testShop7.AddItem(itemDatabase.GetItem("hpregen"), 4);
        testShop7.AddItem(itemDatabase.GetItem("cureall"), 2);
        
        itemShops.Add(testShop7);

        ItemShop testShop8 = new ItemShop( 6, "shop_dia01", "shop_dia02", "shop_dia03" );
        testShop8.AddItem(itemDatabase.GetItem("healonkill"), 3);
        testShop8.AddItem(itemDatabase.GetItem("devoirdrop"), 1);
        testShop8.AddItem(itemDatabase.GetItem("hyperarmor"), 3);
        testShop8.AddItem(itemDatabase.GetItem("hpregen"), 4);
        testShop8.AddItem(itemDatabase.GetItem("cureall"), 2);
        testShop8.AddItem(itemDatabase.GetItem("physdefenseup"), 4);
        testShop8.AddItem(itemDatabase.GetItem("crescentslash"), 7);
        
        itemShops.Add(testShop8);

        ItemShop testShop9 = new ItemShop( 7, "shop_dia01", "shop_dia02", "shop_dia03" );
        testShop9.AddItem(itemDatabase.GetItem("healonkill"), 3);
        testShop9.AddItem(itemDatabase.GetItem("devoirdrop"), 1);
        testShop9.AddItem(itemDatabase.GetItem("hyperarmor"), 3);
        testShop9.AddItem(itemDatabase.GetItem("hpregen"), 4);
        testShop9.AddItem(itemDatabase.GetItem("cureall"), 2);
        testShop9.AddItem(itemDatabase.GetItem("physdefenseup"), 4);
        testShop9.AddItem(itemDatabase.GetItem("crescentslash"), 7);
        testShop9.AddItem(itemDatabase.GetItem("insanemode"), 1);
        
        itemShops.Add(testShop9);
    }

    /// <summary>
    /// Linear search over itemShops returning the first shop with a matching shop_id. When nothing
    /// matches it logs the id and shop count and returns null, so callers must handle null.
    /// </summary>
    public ItemShop GetShop(int shop_id)
    {
        foreach (ItemShop shop in itemShops)
        {
            if (shop.shop_id == shop_id)
            {
                return shop;
            }
        }
        Debug.Log("Unable to find shop " + shop_id + " out of " + itemShops.Count + " shops.");
        return null;
    }

}
