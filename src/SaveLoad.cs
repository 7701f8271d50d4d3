/*
 * Saves and loads game state as files under Application.persistentDataPath: input bindings and
 * settings as JsonUtility JSON, unlocked achievements as a byte-transformed JSON array, and save
 * slots as XML or SimpleJSON depending on useJson. Saving copies live values from Platformer3D
 * statics, the active scene and the player object into GameData.current, wraps them with the
 * inventory in a GameSaveData and writes a file. Loading does the reverse: it replaces
 * GameData.current and the inventory, starts a scene load through DebugMapSelector, then restores
 * stats and refills HP and SP. UpdateDataJSON and UpdatePlaytime patch an existing JSON slot file
 * in place, using request objects built by the Create*Param helpers.
 */
using System.IO;
using UnityEngine;
using System.Xml.Serialization;
using System;
using UnityEngine.SceneManagement;
using SimpleJSON;
using Fungus;

public static class SaveLoad
{
    /// <summary>
    /// Picks the slot format for SaveData, LoadData, CheckSaveFile and DeleteData. True routes to
    /// the JSON variants, which use saves/save{n}.sav; false uses saves/{n}.xml. The names differ,
    /// so each setting only sees slots written in its own format.
    /// </summary>
    public static bool useJson = true;
    /// <summary>
    /// These paths are built once, when the class is first used, from
    /// Application.persistentDataPath.
    /// </summary>
    public static string settingsFilePath = Application.persistentDataPath + "/settings.conf";
    private static string inputFilePath = Application.persistentDataPath + "/inputs.conf";
    private static string achievementsFilePath = Application.persistentDataPath + "/achievements.dat";

    /// <summary>
    /// The same key is passed to MainScr.ByteXOR when achievements are saved and when they are
    /// loaded, so the two must stay identical for the file to read back.
    /// </summary>
    private static byte[] achievementsKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    /// <summary>
    /// LoadSettings replaces this object when a file exists. On a first run it is changed in place,
    /// so it must already be assigned by then.
    /// </summary>
    public static GameSettingsData gameSettingsData;
    /// <summary>
    /// Nothing in this class assigns it, so it must be set before SaveInputs or LoadInputs is
    /// called.
    /// </summary>
    public static GameInputConfigData gameInputConfigData;

    public static bool SettingsFileExists()
    {
        return(FileExists(settingsFilePath));
    }

    /// <summary>
    /// Copies the button and key bindings into an IntsCollection and overwrites inputs.conf with
    /// the JsonUtility JSON. There is no try block, so write errors reach the caller.
    /// </summary>
    public static void SaveInputs()
    {
        IntsCollection data = new IntsCollection();
        data.buttons = gameInputConfigData.CreateButtonInputData();
        data.keys = gameInputConfigData.CreateKeyInputData();

        string inputJson = JsonUtility.ToJson(
            data
        );

        File.WriteAllText(inputFilePath, inputJson);

        Debug.LogFormat("Inputs saved successfully in file path: {0}", inputFilePath);
    }

    /// <summary>
    /// A failure in reading, parsing or ReadSaveData is logged and not rethrown, and defaults are
    /// not applied in that case. A missing file instead loads defaults, applies them and saves
    /// them, so the next launch takes the file branch.
    /// </summary>
    public static void LoadInputs()
    {
        if (FileExists(inputFilePath))
        {
            try
            {
                string fileString = File.ReadAllText(inputFilePath);
                IntsCollection data = JsonUtility.FromJson<IntsCollection>(fileString);
                gameInputConfigData.ReadSaveData(data);

                Debug.LogFormat("Inputs loaded successfully from file path: {0}", inputFilePath);
            }
            catch(Exception e)
            {
                Debug.LogErrorFormat("Error loading inputs config: {0}", e.Message);
            }
        }
        else
        {
            Debug.LogFormat("Unable to find inputs file from file path: {0}", inputFilePath);

            // Defaults are applied before SaveInputs so that the file written next holds the same
            // bindings the game is now using.
            gameInputConfigData.LoadDefaults(0);
            gameInputConfigData.ApplySettings();

            SaveInputs();
        }
    }

    /// <summary>
    /// Serializes gameSettingsData as JsonUtility JSON and replaces the whole file.
    /// </summary>
    public static void SaveSettings()
    {
        string jsonData = JsonUtility.ToJson(
            gameSettingsData
        );

        File.WriteAllText(settingsFilePath, jsonData);

        Debug.LogFormat("Game settings saved successfully in file path: {0}", settingsFilePath);
    }

    /// <summary>
    /// With a file present, the parsed object replaces gameSettingsData and is applied. If parsing
    /// throws, the previous object is kept and the error is only logged. With no file, defaults are
    /// derived from the system language and, on PC, the monitor, and are then saved.
    /// </summary>
    public static void LoadSettings()
    {
        if (FileExists(settingsFilePath))
        {
            try
            {
                string fileString = File.ReadAllText(settingsFilePath);
                gameSettingsData = JsonUtility.FromJson<GameSettingsData>(fileString);
                gameSettingsData.ApplySettings();

                Debug.LogFormat("Settings loaded successfully from file path: {0}", settingsFilePath);
                Debug.LogFormat("Settings data: {0}", gameSettingsData.ToString());
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Error loading settings config: {0}", e.Message);
            }
        }
        else
        {
            Debug.LogFormat("Unable to find settings file from file path: {0}\nGenerating new settings file.", settingsFilePath);

            // Maps the OS language to a language code. Any language not listed falls to the
            // default branch and gets "EN"; for example, SystemLanguage.Dutch becomes "EN".
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    MainScr.language = "EN";
                    break;
                case SystemLanguage.Japanese:
                    MainScr.language = "JA";
                    break;
                case SystemLanguage.Spanish:
                    MainScr.language = "ES";
                    break;
                case SystemLanguage.Portuguese:
                    MainScr.language = "PT";
                    break;
                
                case SystemLanguage.French:
                    MainScr.language = "FR";
                    break;
                case SystemLanguage.Italian:
                    MainScr.language = "IT";
                    break;
                case SystemLanguage.German:
                    MainScr.language = "DE";
                    break;
                case SystemLanguage.Chinese:
                    MainScr.language = "ZH";
                    break;
                case SystemLanguage.Korean:
                    MainScr.language = "KO";
                    break;
                case SystemLanguage.Russian:
                    MainScr.language = "RU";
                    break;
                default:
                    MainScr.language = "EN";
                    break;
            }
            
            // Apply settings
            gameSettingsData.language = (int) MainScr.GetLanguage(MainScr.language);

            if (MainScr.use_pc_settings)
            {
                Resolution screenRes = Screen.currentResolution;
                // The loop keeps the last index whose width and height both fit the monitor, and
                // stops at the first entry that is too large in either dimension. For example,
                // with entries 1280x720, 1920x1080 and 2560x1440 on a 1920x1080 monitor, indexes 0
                // and 1 fit, 2560 exceeds 1920, and the result is 1. If even entry 0 is too large,
                // the index stays 0.
                int highestSupportedRes = 0;

                // Find the current monitor's resolution
                for (int i = 0; i < GameRes.resolutions.Length; i++)
                {
                    Resolution r = GameRes.resolutions[i];

                    if (r.width > screenRes.width || r.height > screenRes.height)
                        break;

                    highestSupportedRes = i;
                }
                
                // The resolution is applied before SaveSettings so that the saved file matches
                // what the game is showing.
                gameSettingsData.resolution = highestSupportedRes;
                gameSettingsData.ApplySettings();
            }

            // Writing the generated settings means the next launch reads the file instead of
            // repeating this detection.
            SaveSettings();
        }
    }

    /// <summary>
    /// When useJson is set, the work is handed to SaveDataJSON. Otherwise the player stats are
    /// snapshotted into GameData.current and serialized as XML with XmlSerializer.
    /// </summary>
    public static void SaveData(int saveIndex)
    {
        if (useJson)
        {
            SaveDataJSON(saveIndex);
            return;
        }

        Scene currentScene = SceneManager.GetActiveScene();

        GameData.current.scene_name = currentScene.name;
        GameData.current.player_pos = MainScr.PlayerObj.transform.position;
        GameData.current.player_money = Platformer3D.player_money;
        GameData.current.player_maxhp = Platformer3D.player_maxhp;
        GameData.current.player_maxsp = Platformer3D.player_maxsp;
        GameData.current.phys_defense = Platformer3D.phys_defense;
        GameData.current.mag_defense = Platformer3D.mag_defense;
        GameData.current.player_level = Platformer3D.player_level;
        GameData.current.player_xp = Platformer3D.player_xp;
        GameData.current.player_maxxp = Platformer3D.player_maxxp;
        GameData.current.phys_attack = Platformer3D.phys_attack;
        GameData.current.mag_attack = Platformer3D.mag_attack;

        // RefillItems runs on the live inventory before it is wrapped in InventoryData, so its
        // effect is both saved and kept in the running game.
        GameData.inventory.RefillItems();

        //Create Save Folder if Doesnt exist
        if (!Directory.Exists(Application.persistentDataPath + "/saves/")) Directory.CreateDirectory(Application.persistentDataPath + "/saves/");

        // Pairs GameData.current with an InventoryData built from the live inventory; this pair is
        // the object the serializer writes.
        GameSaveData SD = new GameSaveData(GameData.current, new InventoryData(GameData.inventory));
        //create a write stream
        XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
        // FileMode.Create truncates any earlier file in this slot, so the slot is fully replaced.
        FileStream stream = new FileStream(Application.persistentDataPath + "/saves/" + saveIndex.ToString() + ".xml", FileMode.Create);
        serializer.Serialize(stream, SD);
        stream.Close();

        // Sets the notification script's mode string to the same value the JSON path uses after a
        // save.
        SaveNotificationScr.mode = "increasing";

        Debug.LogFormat("[GAME DATA] Game Data saved into save slot/index {0}.", saveIndex);
    }

    /// <summary>
    /// Takes the same snapshot as the XML path, plus play time, then builds the JSON tree key by
    /// key instead of serializing GameSaveData. The result is {current:{...}, inventory:{...}}.
    /// LoadDataJSON, UpdateDataJSON and GetSaveFileData read these exact key names, so any rename
    /// must be made in all of them.
    /// </summary>
    public static void SaveDataJSON(int saveIndex)
    {
        Scene currentScene = SceneManager.GetActiveScene();

        GameData.current.scene_name = currentScene.name;
        GameData.current.player_pos = MainScr.PlayerObj.transform.position;
        GameData.current.player_money = Platformer3D.player_money;
        GameData.current.player_maxhp = Platformer3D.player_maxhp;
        GameData.current.player_maxsp = Platformer3D.player_maxsp;
        GameData.current.phys_defense = Platformer3D.phys_defense;
        GameData.current.mag_defense = Platformer3D.mag_defense;
        GameData.current.player_level = Platformer3D.player_level;
        GameData.current.player_xp = Platformer3D.player_xp;
        GameData.current.player_maxxp = Platformer3D.player_maxxp;
        GameData.current.phys_attack = Platformer3D.phys_attack;
        GameData.current.mag_attack = Platformer3D.mag_attack;
        // Play time is taken from PlaytimeCounter, and LoadDataJSON writes it back there.
        GameData.current.play_time = PlaytimeCounter.playtime;

        GameData.inventory.RefillItems();

        //Create Save Folder if Doesnt exist
        if (!Directory.Exists(Application.persistentDataPath + "/saves/"))
            Directory.CreateDirectory(Application.persistentDataPath + "/saves/");

        // Save game data to JSON
        GameSaveData SD = new GameSaveData(GameData.current, new InventoryData(GameData.inventory));

        var jsonData = new JSONObject();

        var currentObj = new JSONObject();
        
        // The sword id comes from the player component, not from the inventory, and is stored as
        // inventory.sword_id for LoadDataJSON to restore.
        Platformer3D player_scr = MainScr.PlayerObj.GetComponent<Platformer3D>();
        
        var selectedSwordID = player_scr.SwordID;

        currentObj["scene_name"] = SD.current.scene_name;
        // area_name is not part of GameData. GetSaveFileData reads it for the slot summary, but
        // LoadDataJSON does not.
        currentObj["area_name"] = MainScr.currentAreaName;
        currentObj["player_pos"] = SD.current.player_pos;
        currentObj["player_money"] = SD.current.player_money;
        currentObj["player_maxhp"] = SD.current.player_maxhp;
        currentObj["player_maxsp"] = SD.current.player_maxsp;
        currentObj["phys_defense"] = SD.current.phys_defense;
        currentObj["mag_defense"] = SD.current.mag_defense;
        currentObj["player_level"] = SD.current.player_level;
        currentObj["player_xp"] = SD.current.player_xp;
        currentObj["player_maxxp"] = SD.current.player_maxxp;
        currentObj["phys_attack"] = SD.current.phys_attack;
        currentObj["mag_attack"] = SD.current.mag_attack;
        currentObj["play_time"] = SD.current.play_time;
        // selected_active belongs to the inventory but is stored under current, and LoadDataJSON
        // reads it from there too.
        currentObj["selected_active"] = SD.inventory.selected_active;

        // Events are stored sparsely, one {id, value} for each nonzero entry. For example,
        // MomoEvent [0,3,0,1] becomes [{id:1,value:3},{id:3,value:1}]. On load, indexes that are
        // not listed keep whatever the new GameData holds.
        var eventArray = new JSONArray();
        for (int i = 0; i < SD.current.MomoEvent.Length; i++)
        {
            int val = SD.current.MomoEvent[i];
            if (val != 0)
            {
                var eventObj = new JSONObject();
                eventObj["id"] = i;
                eventObj["value"] = val;
                eventArray.Add(eventObj);
            }
        }
        currentObj["events"] = eventArray;

        // Archives are stored as a plain list of the indexes whose entry is unlocked.
        var archiveArray = new JSONArray();
        for (int i = 0; i < SD.current.archiveData.Length; i++)
        {
            if (SD.current.archiveData[i].unlocked)
                archiveArray.Add(i);
        }
        currentObj["unlocked_archives"] = archiveArray;

        // Only map cells equal to exactly 1 are written, as {x,y} pairs, and loading sets the
        // listed cells back to 1.
        var mapArray = new JSONArray();
        for (int x = 0; x < MapData.mapWidth; x++)
        {
            for (int y = 0; y < MapData.mapHeight; y++)
            {
                if (SD.current.mapDiscoveryData[x, y] == 1)
                {
                    var mapObj = new JSONObject();
                    mapObj["x"] = x;
                    mapObj["y"] = y;
                    mapArray.Add(mapObj);
                }
            }
        }
        currentObj["map_data"] = mapArray;

        jsonData["current"] = currentObj;

        // Each of the three item lists becomes an array of {id, count, max_count}. The JSON key
        // "items" holds SD.inventory.inventory.
        var inventoryObj = new JSONObject();

        var activeItemArray = new JSONArray();
        foreach (var item in SD.inventory.active)
        {
            var itemObj = new JSONObject();
            itemObj["id"] = item.id;
            itemObj["count"] = item.count;
            itemObj["max_count"] = item.maxCount;
            activeItemArray.Add(itemObj);
        }
        inventoryObj["active"] = activeItemArray;

        var passiveItemArray = new JSONArray();
        foreach (var item in SD.inventory.passive)
        {
            var itemObj = new JSONObject();
            itemObj["id"] = item.id;
            itemObj["count"] = item.count;
            itemObj["max_count"] = item.maxCount;
            passiveItemArray.Add(itemObj);
        }
        inventoryObj["passive"] = passiveItemArray;
        
        var inventoryItemArray = new JSONArray();
        foreach (var item in SD.inventory.inventory)
        {
            var itemObj = new JSONObject();
            itemObj["id"] = item.id;
            itemObj["count"] = item.count;
            itemObj["max_count"] = item.maxCount;
            inventoryItemArray.Add(itemObj);
        }
        inventoryObj["items"] = inventoryItemArray;
        
        inventoryObj["sword_id"] = selectedSwordID;

        jsonData["inventory"] = inventoryObj;

        // Pretty-prints with four-space indentation. The whole string then replaces the slot file
        // in one write.
        var jsonString = jsonData.ToString(4);

        string path = GetSaveFilePath(saveIndex);
        File.WriteAllText(path, jsonString);

        SaveNotificationScr.mode = "increasing";

        Debug.LogFormat("[GAME DATA] Game Data saved into save slot/index {0}, path: {1}.", saveIndex, path);
    }

    public static bool CheckSaveFile(int saveIndex)
    {
        if (useJson)
        {
            return CheckSaveFileJSON(saveIndex);
        }

        string filePath = Application.persistentDataPath + "/saves/" + saveIndex.ToString() + ".xml";
        if (File.Exists( filePath))
        {
            return (true);
        }

        return (false);
    }

    public static bool CheckSaveFileJSON(int saveIndex)
    {
        string path = GetSaveFilePath(saveIndex);

        if (File.Exists(path))
        {
            return (true);
        }

        return (false);
    }

    /// <summary>
    /// Builds the JSON slot path used by every JSON method. For example, index 2 gives
    /// &lt;persistentDataPath&gt;/saves/save2.sav.
    /// </summary>
    private static string GetSaveFilePath(int saveIndex)
    {
        string saveFilePath = Application.persistentDataPath + "/saves/save" + saveIndex.ToString() + ".sav";

        return saveFilePath;
    }

    private static bool FileExists(string savefilepath)
    {
        return (File.Exists(savefilepath));
    }

    /// <summary>
    /// Returns a summary with newGame true and empty strings when the slot has no file. Otherwise
    /// it parses the file, fills in area, level and play time from current, and clears newGame.
    /// </summary>
    public static TitleScreen.SaveSlotData GetSaveFileData(int saveIndex)
    {
        TitleScreen.SaveSlotData saveData = new TitleScreen.SaveSlotData(true, string.Empty, string.Empty, string.Empty);

        string path = GetSaveFilePath(saveIndex);
        if (FileExists(path))
        {
            JSONNode root;
            using (var streamReader = new StreamReader(path))
            {
                root = JSON.Parse(streamReader.ReadToEnd());
            }

            var currentObj = root["current"];

            // play_time is stored in seconds and converted to a TimeSpan for formatting.
            TimeSpan t = TimeSpan.FromSeconds(currentObj["play_time"].AsDouble);

            // An absent or empty area_name leaves the summary's area empty instead of taking the
            // node's text.
            if (currentObj["area_name"] != null && currentObj["area_name"] != String.Empty)
                saveData.saveArea = (string)currentObj["area_name"];
            else
                saveData.saveArea = string.Empty;
            
            if (currentObj["player_level"] != null && currentObj["player_level"] != String.Empty)
                saveData.level = (string)currentObj["player_level"];
            else
                saveData.level = string.Empty;

            // Formats the time as two-digit hours, minutes and seconds. For example, 3725 seconds
            // gives "01:02:05".
            saveData.playTime = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);

            saveData.newGame = false;
        }

        return saveData;
    }

    /// <summary>
    /// Returns true only when a file existed and was deleted; an empty slot returns false.
    /// </summary>
    public static bool DeleteData(int saveIndex)
    {
        if (useJson)
        {
            return DeleteDataJSON(saveIndex);
        }

        string filePath = Application.persistentDataPath + "/saves/" + saveIndex.ToString() + ".xml";
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
            Debug.LogFormat("Save file {0} removed from file path: \"{1}\".", saveIndex, filePath);
            
            return true;
        }

        return false;
    }

    public static bool DeleteDataJSON(int saveIndex)
    {
        string path = GetSaveFilePath(saveIndex);

        if (FileExists(path))
        {
            File.Delete(path);
            Debug.LogFormat("Save file {0} removed from file path: \"{1}\".", saveIndex, path);

            return true;
        }

        return false;
    }

    /// <summary>
    /// The XML load follows this order: deserialize, replace GameData.current, load the inventory,
    /// refresh the HUD, reset the camera, request the scene load, then copy stats into Platformer3D
    /// and refill HP and SP.
    /// </summary>
    public static void LoadData(int saveIndex)
    {
        if (useJson)
        {
            LoadDataJSON(saveIndex);
            return;
        }

        string filePath = Application.persistentDataPath + "/saves/" + saveIndex.ToString() + ".xml";
        if (File.Exists(filePath))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
            FileStream stream = new FileStream(Application.persistentDataPath + "/saves/" + saveIndex.ToString() + ".xml", FileMode.Open);
            GameSaveData SD = (GameSaveData)serializer.Deserialize(stream);
            GameData.current = SD.current;

            // Enforce item limits
            GameData.inventory.LoadData(SD.inventory);

            MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();

            MainScr.CameraScript2D.ResetCamera();

            stream.Close();

            Debug.Log("[GAME DATA] Game data exists and is loaded.");

            // Debug mode is cleared, and the saved scene name and spawn position are stored before
            // LoadMap is called.
            DebugMapSelector.debugOption = false;
            DebugMapSelector.sc_load_name = GameData.current.scene_name;
            DebugMapSelector.spawn_pos = GameData.current.player_pos;
            MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
            MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();

            //UPDATE STATS
            Platformer3D.player_money = (int)GameData.current.player_money;
            // Stats go back into the Platformer3D statics that SaveData read them from. The money
            // value needs an explicit int cast.
            Platformer3D.player_maxhp = GameData.current.player_maxhp;
            Platformer3D.player_maxsp = GameData.current.player_maxsp;
            Platformer3D.phys_defense = GameData.current.phys_defense;
            Platformer3D.mag_defense = GameData.current.mag_defense;
            Platformer3D.phys_attack = GameData.current.phys_attack;
            Platformer3D.mag_attack = GameData.current.mag_attack;
            Platformer3D.player_level = GameData.current.player_level;
            Platformer3D.player_xp = GameData.current.player_xp;
            Platformer3D.player_maxxp = GameData.current.player_maxxp;

            //apply start values
            Platformer3D.player_hp = Platformer3D.player_maxhp;
            // HP and SP, with their second copies, are set to the maximum, so a loaded game always
            // starts at full health and skill points.
            Platformer3D.player_hp2 = Platformer3D.player_maxhp;
            Platformer3D.player_sp = Platformer3D.player_maxsp;
            Platformer3D.player_sp2 = Platformer3D.player_maxsp;
            Platformer3D.Dead = false;

            Platformer3D.ClearStatusEffects();

            // Combat idle is reset, and attributes and the equipment display are recomputed from
            // the restored stats.
            var playerScript = MainScr.PlayerObj.GetComponent<Platformer3D>();
            playerScript.combatIdleTimer = 0.0f;
            playerScript.forceCombatIdle = false;
            playerScript.UpdateAttributes();
            playerScript.UpdateEquipDisplay();

            Debug.Log("Positioning player according to Game Data...");
        }
        else
        {
            Debug.Log("[GAME DATA] NO SAVE FILE.");
        }
    }

    /// <summary>
    /// Reads the slot file into a fresh GameSaveData, then runs the same load sequence as the XML
    /// path. It also restores play time and the sword id, and refreshes the HUD last, after the
    /// sword is set.
    /// </summary>
    public static void LoadDataJSON(int saveIndex)
    {
        string path = GetSaveFilePath(saveIndex);
        if (FileExists(path))
        {
            JSONNode root;
            using (var streamReader = new StreamReader(path))
            {
                root = JSON.Parse(streamReader.ReadToEnd());
            }

            var currentObj = root["current"];
            var eventArray = currentObj["events"].AsArray;
            var archiveArray = currentObj["unlocked_archives"].AsArray;
            var mapArray = currentObj["map_data"].AsArray;

            var inventoryObj = root["inventory"];
            var inventoryItemArray = inventoryObj["items"].AsArray;
            var inventoryActiveItemArray = inventoryObj["active"].AsArray;
            var inventoryPassiveItemArray = inventoryObj["passive"].AsArray;

            // A new GameData and InventoryData start the load, so fields missing from the file
            // keep their constructed defaults.
            GameSaveData SD = new GameSaveData();
            SD.current = new GameData();
            SD.inventory = new InventoryData();

            // Current
            SD.current.scene_name = (string)currentObj["scene_name"];
            // Each value is turned into its field's type by SimpleJSON's implicit conversions from
            // JSONNode.
            SD.current.player_pos = currentObj["player_pos"];
            SD.current.player_money = currentObj["player_money"];
            SD.current.player_maxhp = currentObj["player_maxhp"];
            SD.current.player_maxsp = currentObj["player_maxsp"];
            SD.current.phys_defense = currentObj["phys_defense"];
            SD.current.mag_defense = currentObj["mag_defense"];
            SD.current.player_level = currentObj["player_level"];
            SD.current.player_xp = currentObj["player_xp"];
            SD.current.player_maxxp = currentObj["player_maxxp"];
            SD.current.phys_attack = currentObj["phys_attack"];
            SD.current.mag_attack = currentObj["mag_attack"];
            SD.current.play_time = currentObj["play_time"];

            // Read from current, matching where SaveDataJSON writes it.
            SD.inventory.selected_active = currentObj["selected_active"];

            // Every listed id indexes MomoEvent directly. For example, {id:1,value:3} sets
            // MomoEvent[1] to 3.
            for (int i = 0; i < eventArray.Count; i++)
            {
                int id = eventArray[i]["id"];
                int val = eventArray[i]["value"];
                SD.current.MomoEvent[id] = val;
            }
            // Archive indexes outside archiveData are skipped. For example, with 10 archives an
            // entry of 12 is ignored.
            for (int i = 0; i < archiveArray.Count; i++)
            {
                int index = archiveArray[i];
                if (index >= 0 && index < SD.current.archiveData.Length)
                    SD.current.archiveData[index].unlocked = true;
            }
            // Marks every listed cell as discovered, the inverse of the save-side filter.
            for (int i = 0; i < mapArray.Count; i++)
            {
                int x = mapArray[i]["x"];
                int y = mapArray[i]["y"];
                SD.current.mapDiscoveryData[x, y] = 1;
            }

            // Inventory
            SD.inventory.inventory = new ItemData[inventoryItemArray.Count];
            // Each array is sized to the JSON count and filled in order, so item positions match
            // the saved file.
            for (int i = 0; i < inventoryItemArray.Count; i++)
            {
                ItemData itemData = new ItemData();
                itemData.id = inventoryItemArray[i]["id"];
                itemData.count = inventoryItemArray[i]["count"];
                itemData.maxCount = inventoryItemArray[i]["max_count"];
                SD.inventory.inventory[i] = itemData;
            }
            SD.inventory.active = new ItemData[inventoryActiveItemArray.Count];
            for (int i = 0; i < inventoryActiveItemArray.Count; i++)
            {
                ItemData itemData = new ItemData();
                itemData.id = inventoryActiveItemArray[i]["id"];
                itemData.count = inventoryActiveItemArray[i]["count"];
                itemData.maxCount = inventoryActiveItemArray[i]["max_count"];
                SD.inventory.active[i] = itemData;
            }
            SD.inventory.passive = new ItemData[inventoryPassiveItemArray.Count];
            for (int i = 0; i < inventoryPassiveItemArray.Count; i++)
            {
                ItemData itemData = new ItemData();
                itemData.id = inventoryPassiveItemArray[i]["id"];
                itemData.count = inventoryPassiveItemArray[i]["count"];
                itemData.maxCount = inventoryPassiveItemArray[i]["max_count"];
                SD.inventory.passive[i] = itemData;
            }

            // The new GameData object replaces the current one as a whole.
            GameData.current = SD.current;

            // Enforce item limits
            GameData.inventory.LoadData(SD.inventory);

            MainScr.CameraScript2D.ResetCamera();

            Debug.Log("[GAME DATA] Game data exists and is loaded.");

            DebugMapSelector.debugOption = false;
            DebugMapSelector.sc_load_name = GameData.current.scene_name;
            DebugMapSelector.spawn_pos = GameData.current.player_pos;
            MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
            MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();

            //UPDATE STATS
            Platformer3D.player_money = (int)GameData.current.player_money;
            Platformer3D.player_maxhp = GameData.current.player_maxhp;
            Platformer3D.player_maxsp = GameData.current.player_maxsp;
            Platformer3D.phys_defense = GameData.current.phys_defense;
            Platformer3D.mag_defense = GameData.current.mag_defense;
            Platformer3D.phys_attack = GameData.current.phys_attack;
            Platformer3D.mag_attack = GameData.current.mag_attack;
            Platformer3D.player_level = GameData.current.player_level;
            Platformer3D.player_xp = GameData.current.player_xp;
            Platformer3D.player_maxxp = GameData.current.player_maxxp;
            // The playtime counter resumes from the saved value, so later saves keep adding to it.
            PlaytimeCounter.playtime = GameData.current.play_time;

            //apply start values
            Platformer3D.player_hp = Platformer3D.player_maxhp;
            Platformer3D.player_hp2 = Platformer3D.player_maxhp;
            Platformer3D.player_sp = Platformer3D.player_maxsp;
            Platformer3D.player_sp2 = Platformer3D.player_maxsp;
            Platformer3D.Dead = false;

            Platformer3D.ClearStatusEffects();

            var playerScript = MainScr.PlayerObj.GetComponent<Platformer3D>();
            playerScript.combatIdleTimer = 0.0f;
            playerScript.forceCombatIdle = false;
            // SwordID is assigned before UpdateAttributes and UpdateEquipDisplay so that both work
            // with the loaded sword.
            playerScript.SwordID = inventoryObj["sword_id"].AsInt;
            playerScript.UpdateAttributes();
            playerScript.UpdateEquipDisplay();

            // The HUD is refreshed after both the inventory and the sword are in place.
            MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();

            Debug.Log("Positioning player according to Game Data...");
        }
        else
        {
            Debug.Log("[GAME DATA] NO SAVE FILE.");
        }
    }

    /// <summary>
    /// Returns def only when node is a null reference; any other node goes through AsInt.
    /// </summary>
    public static int FetchInt(JSONNode node, int def = 0)
    {
        if (node != null)
        {
            return node.AsInt;
        }

        return def;
    }

    /// <summary>
    /// Patches an existing slot file without a full save. It builds a dense event cache from the
    /// sparse list, applies each request in array order by its "type", writes the events back
    /// sparsely and rewrites the file. Requests with an unknown type are ignored. If the file is
    /// missing, nothing is written.
    /// </summary>
    public static void UpdateDataJSON(int saveIndex, JSONArray data)
    {
        string path = GetSaveFilePath(saveIndex);
        if (FileExists(path))
        {
            JSONNode root;
            using (var streamReader = new StreamReader(path))
            {
                root = JSON.Parse(streamReader.ReadToEnd());
            }

            // Create event array
            var currentEventArray = root["current"]["events"].AsArray;
            // The cache has GameData.maxEvents slots indexed by event id, so a later setevent
            // overwrites an earlier one. Setting 0 removes the entry: with {id:5,value:2} in the
            // file, a setevent of id 5 to 0 leaves event 5 out of the rewrite.
            int[] cachedEvents = new int[GameData.maxEvents];
            for (int i = 0; i < currentEventArray.Count; i++)
            {
                int id = currentEventArray[i]["id"];
                int val = currentEventArray[i]["value"];
                cachedEvents[id] = val;
            }

            for (int i = 0; i < data.Count; i++)
            {
                if (data[i]["type"] == "setevent")
                {
                    int id = data[i]["id"];
                    int val = data[i]["value"];

                    cachedEvents[id] = val;
                    continue;
                }

                // Resolves the item by name through the item database and takes its default count
                // and maximum from a new Item. If that id already appears in items, active or
                // passive, nothing changes. Otherwise the item is appended to "items".
                if (data[i]["type"] == "additem")
                {
                    var itemArray = root["inventory"]["items"].AsArray;
                    var activeItemArray = root["inventory"]["active"].AsArray;
                    var passiveItemArray = root["inventory"]["passive"].AsArray;
                    JSONArray[] arrayContainer = { itemArray, activeItemArray, passiveItemArray };

                    string itemName = (string)data[i]["item_name"];
                    var item = new Item(GameData.itemDatabase.GetItemDef(itemName));
                    int itemID = GameData.itemDatabase.GetItemID(item.itemDef);

                    int count = item.Count;
                    int maxCount = item.MaxCount;

                    // The flag stops both loops at the first match. For example, an id found in
                    // the active array skips the passive search.
                    bool itemExists = false;

                    for (int j = 0; j < arrayContainer.Length; j++)
                    {
                        for (int k = 0; k < arrayContainer[j].Count; k++)
                        {
                            if (arrayContainer[j][k]["id"] == itemID)
                            {
                                itemExists = true;
                                break;
                            }
                        }

                        if (itemExists)
                            break;
                    }

                    if (!itemExists)
                    {
                        var itemObj = new JSONObject();
                        itemObj["id"] = itemID;
                        itemObj["count"] = count;
                        itemObj["max_count"] = maxCount;
                        itemArray.Add(itemObj);
                    }

                    continue;
                }

                // Rebuilds the archive list from the live GameData.current, not from the request,
                // so the game must already have unlocked the archive in memory.
                if (data[i]["type"] == "updatearchive")
                {
                    // Update unlocked Archives
                    var archiveArray = new JSONArray();
                    for (int j = 0; j < GameData.current.archiveData.Length; j++)
                    {
                        if (GameData.current.archiveData[j].unlocked)
                            archiveArray.Add(j);
                    }
                    root["current"]["unlocked_archives"] = archiveArray;

                    continue;
                }

                // Likewise rewrites the map list from the live discovery grid, using the same
                // 1-only filter as SaveDataJSON.
                if (data[i]["type"] == "updatemap")
                {
                    var mapArray = new JSONArray();
                    for (int x = 0; x < MapData.mapWidth; x++)
                    {
                        for (int y = 0; y < MapData.mapHeight; y++)
                        {
                            if (GameData.current.mapDiscoveryData[x, y] == 1)
                            {
                                var mapObj = new JSONObject();
                                mapObj["x"] = x;
                                mapObj["y"] = y;
                                mapArray.Add(mapObj);
                            }
                        }
                    }
                    root["current"]["map_data"] = mapArray;

                    continue;
                }
            }

            // Update the file!
            currentEventArray.RemoveAll();
            // currentEventArray is the node inside root, so emptying it and adding the cached
            // nonzero events writes straight into the tree saved below.
            for (int i = 0; i < cachedEvents.Length; i++)
            {
                if (cachedEvents[i] != 0)
                {
                    var eventObj = new JSONObject();
                    eventObj["id"] = i;
                    eventObj["value"] = cachedEvents[i];
                    currentEventArray.Add(eventObj);
                }
            }

            string jsonString = root.ToString(4);
            File.WriteAllText(path, jsonString);
        }
    }

    /// <summary>
    /// Rewrites only current.play_time from PlaytimeCounter; the rest of the file goes through
    /// SimpleJSON unchanged. If the slot has no file, nothing happens.
    /// </summary>
    public static void UpdatePlaytime(int saveIndex)
    {
        string path = GetSaveFilePath(saveIndex);
        if (FileExists(path))
        {
            JSONNode root = ReadSaveData(path);

            var currentObj = root["current"];
            float playtime = PlaytimeCounter.playtime;
            currentObj["play_time"] = playtime;

            WriteSaveData(path, root);
        }
    }

    /// <summary>
    /// Parses the whole file into a SimpleJSON tree; the reader is disposed by the using block.
    /// </summary>
    public static JSONNode ReadSaveData(string savefilepath)
    {
        JSONNode root;
        using (var streamReader = new StreamReader(savefilepath))
        {
            root = JSON.Parse(streamReader.ReadToEnd());
        }

        return root;
    }

    /// <summary>
    /// Writes the tree with four-space indentation, replacing the file.
    /// </summary>
    public static void WriteSaveData(string savefilepath, JSONNode root)
    {
        string jsonString = root.ToString(4);
        File.WriteAllText(savefilepath, jsonString);
    }

    /// <summary>
    /// Collects the ids of unlocked achievements as strings in a JSON array, encodes them as ASCII,
    /// passes them through MainScr.ByteXOR with achievementsKey and overwrites the file.
    /// </summary>
    public static void SaveAchievementData()
    {
        JSONArray rootArr = new JSONArray();

        AchievementsManager manager = MainScr.achievementManager;
        for (int i = 0; i < manager.ActivementCount; i++)
        {
            if (manager[i].Unlocked)
                rootArr.Add(manager[i].m_achievementID.ToString());
        }

        string strData = rootArr.ToString();
        byte[] data = System.Text.Encoding.ASCII.GetBytes(strData);

        // Load applies the same call with the same key to the file bytes before decoding, so both
        // sides depend on that pairing.
        File.WriteAllBytes(achievementsFilePath, MainScr.ByteXOR(data, achievementsKey));

        Debug.Log("[ACHIEVEMENTS] Achievement data saved.");
    }

    /// <summary>
    /// Returns true only when the whole file was processed. A missing file returns false, and any
    /// exception is logged with its stack trace and also returns false.
    /// </summary>
    public static bool LoadAchievementData()
    {
        if (FileExists(achievementsFilePath))
        {
            try
            {
                byte[] decryptedBytes = MainScr.ByteXOR(File.ReadAllBytes(achievementsFilePath), achievementsKey);
                string strData = System.Text.Encoding.ASCII.GetString(decryptedBytes);

                JSONArray rootArr = JSON.Parse(strData).AsArray;

                for (int i = 0; i < rootArr.Count; i++)
                {
                    // Each stored id is handed to SetAchievement in file order. If a later entry
                    // throws, achievements set before it stay set.
                    MainScr.achievementManager.SetAchievement(rootArr[i]);
                }

                Debug.Log("[ACHIEVEMENTS] Achievement data loaded.");
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("[ACHIEVEMENTS] Error loading achievement data: {0}\n{1}", e.Message, e.StackTrace);
            }
        }

        return false;
    }

    /// <summary>
    /// Builds a request for UpdateDataJSON. The type strings here must match the ones checked
    /// there. For example, an array holding CreateSetEventParam(12, 1) and CreateUpdateMapParam()
    /// sets event 12 to 1 and then refreshes the map list.
    /// </summary>
    public static JSONObject CreateSetEventParam(int event_id, int event_value)
    {
        JSONObject obj = new JSONObject();
        obj["type"] = "setevent";
        obj["id"] = event_id;
        obj["value"] = event_value;

        return obj;
    }

    public static JSONObject CreateAddItemParam(string item_name)
    {
        JSONObject obj = new JSONObject();
        obj["type"] = "additem";
        obj["item_name"] = item_name;

        return obj;
    }

    public static JSONObject CreateUpdateArchiveParam()
    {
        JSONObject obj = new JSONObject();
        obj["type"] = "updatearchive";

        return obj;
    }

    public static JSONObject CreateUpdateMapParam()
    {
        JSONObject obj = new JSONObject();
        obj["type"] = "updatemap";

        return obj;
    }

    /// <summary>
    /// Serializable so that JsonUtility writes its public arrays, giving inputs.conf the shape
    /// {"buttons":[...],"keys":[...]}.
    /// </summary>
    [System.Serializable]
    public class IntsCollection
    {
        public int[] buttons;
        public int[] keys;
    }
}
