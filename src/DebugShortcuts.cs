/*
 * Debug cheats that change save data, player stats, Steam stats and display settings. Update opens
 * a dialogue menu on the Y key when both MainScr.sys_debug is 1 and MainScr.debugMode is set.
 * DebugMenuActivate builds a DialogueQuestion whose option index n is bound to the nth
 * DialogueFunction pushed. Several cheats are built from smaller ones, such as MaxAll and
 * SwitchMaxSave.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.SceneManagement;

public class DebugShortcuts : MonoBehaviour
{

    public void NG()
    {
        // Event slot 100 is a counter that this adds one to; NGZERO sets it back to 0.
        GameData.current.MomoEvent[100] += 1;
    }

    public void NGZERO()
    {
        GameData.current.MomoEvent[100] = 0;
    }

    public void PG()
    {
        GameData.current.MomoEvent[99] = 1;
    }

    public void Ceremony()
    {
        GameData.current.MomoEvent[102] = 1;
    }

    public void ResetAch()
    {
        // Passing true clears achievements as well as stats for the current Steam user.
        SteamUserStats.ResetAllStats(true);
    }

    public void Credits()
    {
        StaffRoll.active = true;
    }

    /// <summary>
    /// Sets four event slots (242, 234, 235, 236) to 1.
    /// </summary>
    public void AllUpgrades()
    {
        GameData.current.MomoEvent[242] = 1;
        GameData.current.MomoEvent[234] = 1;
        GameData.current.MomoEvent[235] = 1;
        GameData.current.MomoEvent[236] = 1;
    }

    void AllArchives()
    {
        GameData.current.UnlockAllArchives();
    }

    /// <summary>
    /// Marks every cell of each map area's rectangle as discovered. An area at x=3, y=5 with width
    /// 2 and height 1 marks cells (3,5) and (4,5).
    /// </summary>
    void FullMap()
    {
        for (int i = 0; i < MainScr.mapData.mapAreas.Count; i++)
        {
            MapArea area = MainScr.mapData.mapAreas[i];
            for (int x = 0; x < area.width; x++)
            {
                for (int y = 0; y < area.height; y++)
                {
                    int px = area.x + x;
                    int py = area.y + y;
                    GameData.current.mapDiscoveryData[px, py] = 1;
                }
            }
        }
    }

    /// <summary>
    /// Adds 100 to player_money; the menu labels this "+100 Exp".
    /// </summary>
    void Ink100()
    {
        Platformer3D.player_money += 100;
    }

    /// <summary>
    /// Sets event slot 81 to 999 and also grants achievement ACH12.
    /// </summary>
    void Coins()
    {
        GameData.current.MomoEvent[81] = 999;
        MainScr.achievementManager.SetAchievement("ACH12");
    }

    void MaxInk()
    {
        Platformer3D.player_money += 1000000;
    }

    void AllItems()
    {
        var inv = GameData.inventory;
        var db = GameData.itemDatabase;
            inv.Add(db.GetItem("poemedrop"));
        inv.Add(db.GetItem("parusheedrop"));
        inv.Add(db.GetItem("purehealplus"));
        inv.Add(db.GetItem("dragonbite"));
        inv.Add(db.GetItem("dragonbite2"));
        inv.Add(db.GetItem("bone"));
        inv.Add(db.GetItem("thunder"));

        inv.Add(db.GetItem("azurina"));
        inv.Add(db.GetItem("freesia"));
        inv.Add(db.GetItem("laser"));
        inv.Add(db.GetItem("ivorybellflower"));
        inv.Add(db.GetItem("driedbellflower"));
        inv.Add(db.GetItem("stainedazurina"));

        inv.Add(db.GetItem("fullrestorecursed"));
        inv.Add(db.GetItem("cureall"));
        inv.Add(db.GetItem("fullrestore"));
        inv.Add(db.GetItem("curepoison"));

        inv.Add(db.GetItem("devoirdrop"));
        inv.Add(db.GetItem("crescentslash"));
        inv.Add(db.GetItem("crescentslash2"));
        inv.Add(db.GetItem("saoradrop"));
        inv.Add(db.GetItem("multislash"));
        inv.Add(db.GetItem("dashslash"));
        inv.Add(db.GetItem("swordrain"));
        inv.Add(db.GetItem("parry"));

        inv.Add(db.GetItem("fatalsurvive"));

        inv.Add(db.GetItem("xpup"));
        inv.Add(db.GetItem("xpupplus"));

        inv.Add(db.GetItem("frikkadrop"));
        inv.Add(db.GetItem("flameburst"));
        inv.Add(db.GetItem("insanemode"));

        inv.Add(db.GetItem("harina"));

        inv.Add(db.GetItem("churchkey2"));
        inv.Add(db.GetItem("gardenkey"));
        inv.Add(db.GetItem("thiefkey"));

        inv.Add(db.GetItem("cellarkey1f"));
        inv.Add(db.GetItem("cellarkey2f"));
        inv.Add(db.GetItem("cellarkey3f"));
        inv.Add(db.GetItem("cellarkey5f"));

        inv.Add(db.GetItem("almuitem"));
        inv.Add(db.GetItem("inkcrystal"));
        inv.Add(db.GetItem("cross"));
        inv.Add(db.GetItem("idol"));
        inv.Add(db.GetItem("diary"));
        inv.Add(db.GetItem("sword"));
        inv.Add(db.GetItem("momoleaf"));
        inv.Add(db.GetItem("fennelsword"));
        inv.Add(db.GetItem("swordblack"));
        inv.Add(db.GetItem("sworddevoir"));
        inv.Add(db.GetItem("ladle"));

        inv.Add(db.GetItem("beacon"));

        for (int i = 400; i <= 416; i++)
        {
            inv.Add(db.GetItem(i));
        }

        inv.Add(db.GetItem(900));
    }

    /// <summary>
    /// Raises max HP by 9999999, then fills both HP values to the new maximum.
    /// </summary>
    void MaxHP()
    {
        Platformer3D.player_maxhp += 9999999.0f;
        Platformer3D.player_hp = Platformer3D.player_maxhp;
        Platformer3D.player_hp2 = Platformer3D.player_maxhp;
    }

    void MaxAll()
    {
        AllUpgrades();
        AllArchives();
        FullMap();
        AllItems();
        MaxHP();
    }

    /// <summary>
    /// Same as MaxAll except that Coins and MaxInk replace MaxHP.
    /// </summary>
    void SwitchMaxSave()
    {
        AllUpgrades();
        AllArchives();
        FullMap();
        AllItems();
        Coins();
        MaxInk();
    }

    void Switch30FPS()
    {
        // A vSyncCount of 2 waits for every second vertical blank, which gives 30 FPS on a 60 Hz
        // display; 0 turns vsync off.
        QualitySettings.vSyncCount = 2;
    }

    void Switch60FPS()
    {
        QualitySettings.vSyncCount = 0;
    }

    void SwitchRes1()
    {
        Screen.SetResolution(640, 360, true);
    }

    void SwitchRes2()
    {
        Screen.SetResolution(960, 540, true);
    }

    void SwitchRes3()
    {
        Screen.SetResolution(1024, 576, true);
    }

    void SwitchRes4()
    {
        Screen.SetResolution(1280, 720, true);
    }

    /// <summary>
    /// Toggles the character and keeps event slot 300 in step, because PreparePlayer picks the
    /// character from that slot on every spawn.
    /// </summary>
    void ChangeChar()
    {
        var p = MainScr.PlayerObj.GetComponent<Platformer3D>();
        if (p.PlayerChar == Platformer3D.PlayerCharacter.Semilla) { GameData.current.MomoEvent[300] = 1; p.PlayerChar = Platformer3D.PlayerCharacter.Almu; }
        else { GameData.current.MomoEvent[300] = 0; p.PlayerChar = Platformer3D.PlayerCharacter.Semilla; }
    }

    // Update is called once per frame
    void Update()
    {
        if (MainScr.sys_debug == 1 && MainScr.debugMode)
        {
            if (Input.GetKeyDown("y"))
            {
                DebugMenuActivate();
            }
        }
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Builds the cheat menu as a dialogue: a 30-count wait, the system voice, then a question
    /// whose choices run the functions below.
    /// </summary>
    void DebugMenuActivate()
    {
        DialogueManager dMan = MainScr.MainObj.GetComponent<DialogueManager>();
        Vector3 offset3 = new Vector3(0, 0, 0);

        dMan.push(new DialogueWait(30));
        dMan.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));

        // Label order must match the push indices below: the label at index n runs whatever is
        // pushed at n. The last label, "Cancel" at index 23, has nothing pushed, so choosing it
        // runs no function.
        string[] options = new string[] {   "Increase NG cycle", "Set NEW GAME+0", "Trigger Ceremony", "Reset Steam Achievements", "Activate Post-Game Content", "Staff Roll",
                                            "All Upgrades", "All Archives", "Full Map", "+100 Exp", "Max Exp", "Max Coins", "All Items", "Max HP", "All Upgrades, archives, map, all items, max hp" ,
                                            "NSWITCH - lock to 30 FPS", "NSWITCH - lock to 60 FPS", "NSWITCH - resolution: 640x360", "NSWITCH - resolution: 960x540",
                                            "NSWITCH - resolution: 1024x576", "NSWITCH - resolution: 720p", "NSWITCH - max save file", "Change Character", "Cancel"};
        DialogueQuestion dQues = new DialogueQuestion("Choose an option", options, this.gameObject, new Vector2(0, 2.5f), 1, true, true);

        dMan.push(dQues);

        dQues.push(0, new DialogueFunction(NG));
        dQues.push(1, new DialogueFunction(NGZERO));
        dQues.push(2, new DialogueFunction(Ceremony));
        dQues.push(3, new DialogueFunction(ResetAch));
        // Index 4 is labelled "Activate Post-Game Content" and runs PG, which sets event slot 99.
        dQues.push(4, new DialogueFunction(PG));
        dQues.push(5, new DialogueFunction(Credits));
        dQues.push(6, new DialogueFunction(AllUpgrades));
        dQues.push(7, new DialogueFunction(AllArchives));
        dQues.push(8, new DialogueFunction(FullMap));
        dQues.push(9, new DialogueFunction(Ink100));
        dQues.push(10, new DialogueFunction(MaxInk));
        dQues.push(11, new DialogueFunction(Coins));
        dQues.push(12, new DialogueFunction(AllItems));
        dQues.push(13, new DialogueFunction(MaxHP));
        dQues.push(14, new DialogueFunction(MaxAll));
        dQues.push(15, new DialogueFunction(Switch30FPS));
        dQues.push(16, new DialogueFunction(Switch60FPS));
        dQues.push(17, new DialogueFunction(SwitchRes1));
        dQues.push(18, new DialogueFunction(SwitchRes2));
        dQues.push(19, new DialogueFunction(SwitchRes3));
        dQues.push(20, new DialogueFunction(SwitchRes4));
        dQues.push(21, new DialogueFunction(SwitchMaxSave));
        dQues.push(22, new DialogueFunction(ChangeChar));

        // init starts the queued wait, voice and question.
        dMan.init();

    }

}
