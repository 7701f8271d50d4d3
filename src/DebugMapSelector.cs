/*
 * Runs a debug warp menu and the scene loading used for every map change. FixedUpdate calls
 * DebugMenu, which writes the menu into a Text, reads controller input and can call LoadMap.
 * LoadMap clears per-room state, unloads every scene except the one named Persistent and starts
 * LoadSceneAsync. LoadSceneAsync loads the target additively and then calls LoadScenePrep to place
 * the player and finish up. The static fields are the shared state: callers set sc_load_name, the
 * exit_* values or spawn_pos/spawn_forward before LoadMap, and other code reads loading, loaded
 * and sceneLoaded to follow progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugMapSelector : MonoBehaviour
{
    /// <summary>
    /// Panel whose Image is switched on only while the menu is shown.
    /// </summary>
    public Image background;
    public Image selectionBar;

    /// <summary>
    /// DebugMenu forces this false whenever MainScr.sys_debug is 0, Back toggles it, and confirming
    /// option 1 (when a SpawnPoint exists) or option 2 clears it.
    /// </summary>
    public static bool Show = true;
    Text t;
    /// <summary>
    /// Highlighted menu entry, kept within 1..3 by the wrap at the end of DebugMenu.
    /// </summary>
    int menu_option = 1;
    /// <summary>
    /// Index into Scenes for option 2; Left and Right only step it while it stays between 0 and
    /// Scenes.Length - 1.
    /// </summary>
    int map_option = 0;
    int resolution_option = 0;

    string resolution_options = "null";

    /// <summary>
    /// Replaced in Start by the fixed scene-name list. Some names appear more than once, so several
    /// indices load the same scene.
    /// </summary>
    string[] Scenes = new string[255];

    /// <summary>
    /// LoadMap sets loading true and loaded false; LoadScenePrep sets them back once the player has
    /// been placed.
    /// </summary>
    public static bool loading = false;
    public static bool loaded = false;
    /// <summary>
    /// Chooses the path in LoadMap and LoadScenePrep: true loads Scenes[map_option] and places the
    /// player at its SpawnPoint, false uses the caller's sc_load_name and the exit_* or spawn_*
    /// values. Pressing Back in the menu sets it true.
    /// </summary>
    public static bool debugOption = true;
    string arrow = ">>>";
    /// <summary>
    /// Each loading step overwrites this, and it is emptied when a load finishes.
    /// </summary>
    public static string loadMSG = string.Empty;
    /// <summary>
    /// False from the start of LoadSceneAsync until LoadScenePrep has returned.
    /// </summary>
    public static bool sceneLoaded = false;

    /// <summary>
    /// Looked up from sc_load_name only after the async load reports done.
    /// </summary>
    public static Scene sc_load;
    public static string sc_load_name;
    public Scene currentlyLoadedScene;
    Scene previousLoadedScene;

    /// <summary>
    /// When true, LoadScenePrep places the player from exit_destination, exit_direction and
    /// exit_position instead of spawn_pos, and clears the flag at its end.
    /// </summary>
    public static bool exit_transition = false;
    /// <summary>
    /// Destination grid cell, in units of MainScr.AreaGridSize, counted from the camera boundary
    /// origin.
    /// </summary>
    public static Vector2I exit_destination = Vector2I.Zero;
    public static SceneExits.ExitDirection exit_direction = SceneExits.ExitDirection.Left;
    /// <summary>
    /// Offset along the exit edge: y is used for Left and Right exits, x for Up and Down.
    /// </summary>
    public static Vector2 exit_position = Vector2.zero;
    public static Vector3 spawn_pos = Vector3.zero;
    public static Vector3 spawn_forward = Vector3.forward;
    private Vector3 initPos;

    // Start is called before the first frame update
    void Start()
    {
        // Left and Right step through these names in array order, so map_option 0 selects the
        // first one.
        Scenes = new string[] {
            "ChurchApromo", "ChurchL", "ForestN", "ChurchA", "ChurchC", "ChurchE", "ChurchQ", "Library", "ChurchBB", "ChurchAA",
            "GardenK", "GardenZ", "CellarE", "CellarA", "GardenGG", "CastleH", "ForestZ", "DebugLength", "AlmuA",
            "ForestA", "ForestK", "CastleA", "CastleM", "CastleH", "CastleL", "IllusionA", "IllusionB", "CastleZ", "CellarA", "CellarC",
             "GardenK", "GardenZ", "ChurchBB", "ChurchY", "GardenA",
            "ChurchQ", "ChurchA", "ChurchB", "ChurchC", "ChurchD", "ChurchE", "ChurchF", "ChurchG", "ChurchH", "ChurchI", "ChurchJ"
        };
        // The Text on this same GameObject that DebugMenu writes the menu into.
        t = GetComponent<Text>();
    }

    /// <summary>
    /// Begins a map change. It resets the load flags, shows the loading screen and clears room
    /// state: area name, the breath effect, NPCs, the assist character, camera locks and any open
    /// dialogue. It then unloads scenes and starts LoadSceneAsync as a coroutine on this component.
    /// </summary>
    public void LoadMap()
    {
        loaded = false;
        loading = true;
        MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
        EventManager.TriggerEvent("LoadingScreen");

        AreaNamesScr.AreaNameReset();

        HotBreath.HotBreathActive = false;
        MainScr.ResetAllNPCS();
        MainScr.NPCFranObj.GetComponent<FranNPCProperties>().DespawnFranAssist();
        CameraScript2D CamScr = MainScr.CamMotherObj.GetComponent<CameraScript2D>();
        CamScr.disableLerping = false;
        CamScr.lockToQuadrants = false;

        DialogueManager dMan = MainScr.MainObj.GetComponent<DialogueManager>();
        // An open dialogue is ended before the unload so it does not carry on into the new map.
        if (dMan.IsActive)
        {
            dMan.EndDialogue(false, true);
        }

        //unload previous scenes, if any.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            // Only the scene named Persistent survives this pass; LoadSceneAsync later adds the
            // new map beside it.
            if (SceneManager.GetSceneAt(i).name != "Persistent")
            {
                SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(i).name);
            }
        }

        if (debugOption == true)
        {
            loadMSG = "[DEBUG] Starting map loading (Debug Menu)";
            MainScr.sys_cutscene = 1;

            FogParticleManager.ResetFog();
            MainScr.TitleScreenObj.transform.gameObject.SetActive(false);

            MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);

            // map_option is read at the moment the load starts, so the choice shown in the menu is
            // the one loaded.
            sc_load_name = Scenes[map_option];
            loadMSG = "[DEBUG] LoadScene.";
            StartCoroutine(LoadSceneAsync());
        }
        else
        {
            loadMSG = "[DEBUG] Starting map loading";
            MainScr.sys_cutscene = 1;

            FogParticleManager.ResetFog();

            // sc_load_name is not set on this path, so the caller must set it before calling
            // LoadMap.
            StartCoroutine(LoadSceneAsync());
        }

    }

    /// <summary>
    /// Yields once per frame until the additive load is done. Only after that can GetSceneByName
    /// and GameObject.Find, which LoadScenePrep relies on, see the new scene's contents.
    /// </summary>
    IEnumerator LoadSceneAsync()
    {
        MainScr.sys_scene_loading = 1;
        MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().UpdateLoading();

        sceneLoaded = false;
        // Additive mode keeps Persistent loaded alongside the new scene.
        AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync(sc_load_name, LoadSceneMode.Additive);

        while (!asyncLoadLevel.isDone)
        {
            yield return null;
        }

        sc_load = SceneManager.GetSceneByName(sc_load_name);
        LoadScenePrep();
        sceneLoaded = true;
        MainScr.sys_scene_loading = 0;
    }

    IEnumerator UnloadUnusedAssetsAsnyc()
    {
        AsyncOperation asyncLoadLevel = Resources.UnloadUnusedAssets();
        while (!asyncLoadLevel.isDone)
        {
            yield return null;
        }

    }
    /// <summary>
    /// Places the player in the new scene and closes the load. On the debug path, the flags and the
    /// loading screen are reset only when a SpawnPoint is found. The other path always resets them,
    /// unloads every scene but Persistent and the new one, and fires SceneLoaded. Both paths then
    /// pick the map area by scene name and clear exit_transition.
    /// </summary>
    void LoadScenePrep()
    {
        currentlyLoadedScene = sc_load;

        if (debugOption == true)
        {
            // Found by name across all loaded scenes. It is destroyed after use so neither menu
            // option 1 nor a later load finds the same point again.
            GameObject spawnpoint = GameObject.Find("SpawnPoint");
            if (spawnpoint != null)
            {
                loadMSG = "[DEBUG] Spawn point found. Moving Player.";
                // The player always goes to z = -100, whatever depth the spawn point has.
                MainScr.PlayerObj.transform.position = new Vector3(spawnpoint.transform.position.x,
                    spawnpoint.transform.position.y,
                    -100);

                MainScr.CameraScript2D.UpdatePosition(false);
                Destroy(spawnpoint.gameObject);
                MainScr.GameHUDObj.transform.gameObject.SetActive(true);
                PreparePlayer();

                // With the new scene active, objects created from here on belong to it and are
                // unloaded with it.
                SceneManager.SetActiveScene(currentlyLoadedScene);

                loadMSG = "[DEBUG] Unloading unused assets.";

                // The asset unload is started but not waited for; GC.Collect runs right after it
                // starts.
                StartCoroutine(UnloadUnusedAssetsAsnyc());
                System.GC.Collect();

                loadMSG = "[DEBUG] Map loading finished!";
                loadMSG = string.Empty;
                loading = false;
                loaded = true;
                MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = false;
            }
        }
        else
        {
            // On this path the SpawnPoint is only removed, because the player is placed from the
            // exit values or spawn_pos instead.
            GameObject spawnpoint = GameObject.Find("SpawnPoint");
            if (spawnpoint != null)
            {
                Destroy(spawnpoint.gameObject);
            }

            if (exit_transition == true)
            {

                // Position is built from the room's origin plus whole grid cells plus an edge
                // adjustment. For example, with origin (0,0), tile size (20,12) and
                // exit_destination (2,1), the base is (40,12).
                Vector3 loadPos = MainScr.CameraBoundary.GetOrigin();
                Vector2 tileSize = MainScr.AreaGridSize;
                Platformer3D pc3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
                // Half the controller height less 0.25. A height of 2 gives 0.75, which keeps the
                // player's body inside the room at top and bottom edges.
                float playerOffsetY = pc3d.charactercontroller.height * 0.5f - 0.25f;
                loadPos.z = -100;
                // Moves the player 0.4 units in from a left or right edge so they do not start on
                // the boundary.
                float overlapOffset = 0.4f;

                //load exit based on direction
                if (exit_direction == SceneExits.ExitDirection.Right)
                {
                    // Entering through the room's left edge: x = 2*20 + 0.4 = 40.4 in the example,
                    // and y is the cell bottom plus exit_position.y.
                    loadPos.x += (exit_destination.x) * tileSize.x + overlapOffset;
                    loadPos.y += (exit_destination.y) * tileSize.y + exit_position.y;
                }
                else if (exit_direction == SceneExits.ExitDirection.Left)
                {
                    // Entering through the room's right edge: x = (2+1)*20 - 0.4 = 59.6 in the
                    // example.
                    loadPos.x += (exit_destination.x + 1) * tileSize.x - overlapOffset;
                    loadPos.y += (exit_destination.y) * tileSize.y + exit_position.y;
                }
                else if (exit_direction == SceneExits.ExitDirection.Up)
                {
                    loadPos.x += (exit_destination.x) * tileSize.x + exit_position.x;
                    // Entering from below: y = 1*12 - 0.75 = 11.25 in the example, and x is the
                    // cell left plus exit_position.x.
                    loadPos.y += (exit_destination.y) * tileSize.y - playerOffsetY;
                }
                else if (exit_direction == SceneExits.ExitDirection.Down)
                {
                    loadPos.x += (exit_destination.x) * tileSize.x + exit_position.x;
                    // Entering from above: y = (1+1)*12 - 1.9 + 0.75 = 22.85 in the example.
                    loadPos.y += (exit_destination.y + 1) * tileSize.y - 1.9f + playerOffsetY;
                }

                MainScr.PlayerObj.transform.position = loadPos;

                // A player who was climbing during the exit must be attached to a ladder in the
                // new scene, or dropped out of climbing.
                if (pc3d.climbing)
                {
                    //find ladder

                    bool pass = false;

                    foreach (Ladder l in FindObjectsOfType<Ladder>())
                    {
                        Transform xform = l.gameObject.transform;
                        BoxCollider bc = l.gameObject.GetComponent<BoxCollider>();
                        Vector3 ladderCheckPos = MainScr.PlayerObj.transform.position;
                        // The ladder's z is copied in so the bounds test compares only x and y.
                        ladderCheckPos.z = xform.position.z;
                        if (bc != null)
                        {
                            if (bc.bounds.Contains(ladderCheckPos))
                            {
                                // If several ladders contain the point, the last one checked is
                                // kept.
                                pc3d.climbingInstance = l;

                                if (exit_direction == SceneExits.ExitDirection.Down)
                                {
                                    // Climbing continues in the direction of travel: -1 moving
                                    // down, +1 moving up. Left and right exits keep the ladder but
                                    // make no SetClimbing call.
                                    pc3d.SetClimbing(true, 0, -1);
                                }
                                else if (exit_direction == SceneExits.ExitDirection.Up)
                                {
                                    pc3d.SetClimbing(true, 0, 1);
                                }

                                pass = true;
                            }
                        }
                    }

                    if (pass == false)
                    {
                        // No ladder found: stop climbing, restore gravity, run a zero Move so the
                        // controller updates, and restart the idle animation.
                        pc3d.SetClimbing(false, 0, 0);
                        pc3d.dismountDelay = 0.0f;
                        pc3d.resetGravity = true;
                        pc3d.GetComponent<CharacterController>().Move(Vector3.zero);
                        pc3d.anim.Play("PlayerIdle", -1, 0.0f);
                        Debug.Log("No ladders found.");
                    }
                }

                if (GameData.inventory != null)
                {
                    GameData.inventory.LevelTransitionEvent();
                }
            }
            else
            {
                // For non-exit loads (such as a new game or a continue) the caller supplies
                // spawn_pos.
                MainScr.PlayerObj.transform.position = spawn_pos;
                // A caller that gives spawn_forward a side (New Game's (-1, 0, 0)) turns the player
                // that way; it is cleared so later loads keep the player's facing.
                if (spawn_forward.x != 0)
                {
                    Platformer3D pf = MainScr.PlayerObj.GetComponent<Platformer3D>();
                    pf.facingDirection.x = spawn_forward.x;
                    pf.intendedFacingDirection.x = spawn_forward.x;
                }
                spawn_forward = Vector3.forward;
            }


            MainScr.CameraScript2D.UpdatePosition(false);
            MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            // On exit transitions the idle animation is not restarted, so a climbing state set
            // above carries through.
            PreparePlayer(exit_transition == true ? false : true);

            SceneManager.SetActiveScene(currentlyLoadedScene);

            //unload unused scenes
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                // Second unload pass: it removes anything left apart from Persistent and the scene
                // just loaded.
                if (SceneManager.GetSceneAt(i).name != "Persistent")
                {
                    if (SceneManager.GetSceneAt(i).name != currentlyLoadedScene.name)
                    {
                        SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(i).name);
                    }
                }
            }

            loadMSG = "[DEBUG] Unloading unused assets.";
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            loadMSG = "[DEBUG] Map loading finished!";
            loadMSG = string.Empty;
            loading = false;
            loaded = true;
            MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = false;
            // SceneLoaded is fired only on this path, not from the debug menu load.
            EventManager.TriggerEvent("SceneLoaded");
        }

        // When no map area matches the scene name, MainScr.currentMapArea keeps its previous
        // value.
        MapArea mapArea = MainScr.mapData.GetMapArea(currentlyLoadedScene.name);
        if (mapArea != null)
        {
            MainScr.currentMapArea = mapArea;
            Debug.Log("Map area loaded: " + MainScr.currentMapArea.room);
        }

        exit_transition = false;
    }

    /// <summary>
    /// The menu and its input are handled at the fixed timestep rather than once per rendered
    /// frame.
    /// </summary>
    void FixedUpdate()
    {
        DebugMenu();
    }

    /// <summary>
    /// Returns the player to a playable state after a spawn: it ends cutscene mode, removes a
    /// leftover attack, picks the character, clears locks, death, charge state and alpha, and
    /// points the camera at the player.
    /// </summary>
    public static void PreparePlayer(bool resetIdleAnim = true)
    {
        MainScr.sys_cutscene = 0;
        Platformer3D mc = MainScr.PlayerObj.GetComponent<Platformer3D>();

        //Destroy leftover attack
        if (mc.attack_instance != null)
        {
            Destroy(mc.attack_instance);
        }

        // Event slot 300 holds the chosen character: 0 gives Semilla, any other value gives Almu.
        // DebugShortcuts.ChangeChar writes the same slot.
        if (GameData.current.MomoEvent[300] == 0)
        {
            mc.PlayerChar = Platformer3D.PlayerCharacter.Semilla;
        }
        else
        {
            mc.PlayerChar = Platformer3D.PlayerCharacter.Almu;
        }
        
        mc.LockedPosition = false;
        mc.frozen = false;
        Platformer3D.Dead = false;
        mc.ResetGameplayVariables();
        mc.ResetAlpha();

        mc.charge_check1 = false;
        mc.charge_check2 = false;
        mc.charge_check3 = false;
        mc.charge_check4 = false;
        mc.charge_check5 = false;
        mc.charge_step = 0;
        mc.chargeCooldown = false;

        mc.anim.enabled = true;
        mc.anim.SetBool("Dead", false);
        // Callers pass false to keep the current animation, as LoadScenePrep does on exit
        // transitions.
        if (resetIdleAnim) { mc.anim.Play("PlayerIdle", -1, 0.0f); }

        mc.SetStandardFace();
        MainScr.CameraScript2D.ResetCameraZoomInstant();
        CameraScript.FollowPlayer = true;
        CameraScript.cameraTarget = MainScr.PlayerObj;
    }

    /// <summary>
    /// Redraws the menu every tick, handles Confirm and Back, then moves the selection. The
    /// highlighted entry is shown only as the number after "OPTION:".
    /// </summary>
    void DebugMenu()
    {
        if (MainScr.sys_debug == 0)
        {
            Show = false;

        }
        if (Show == true)
        {
            t.text = "MAP WARP SELECT OPTION: " + menu_option + "\n" +
            "1. Spawn in current map" + "\n" +
            "2. Custom Map select: " + Scenes[map_option] + "\n"+
            "3. Nintendo Switch Test - Max Save Size";
            background.GetComponent<Image>().enabled = true;
        }
        else if (Show == false)
        {
            t.text = string.Empty;
            background.GetComponent<Image>().enabled = false;
        }

        // Confirm is only acted on while the menu is visible; otherwise the else-if lets Back
        // toggle it.
        if (Controller.isButtonPressed(Controller.Keys.Confirm) && Show == true)
        {
            if (menu_option == 1)
            {
                // Option 1 spawns at a SpawnPoint already present in a loaded scene without
                // loading anything. Nothing happens if there is none.
                GameObject spawnpoint = GameObject.Find("SpawnPoint");
                if (spawnpoint != null)
                {
                    if (MainScr.sys_debug == 1)
                    {
                        print("Spawn point found");
                    }
                    MainScr.TitleScreenObj.transform.gameObject.SetActive(false);
                    MainScr.GameHUDObj.transform.gameObject.SetActive(true);
                    MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);
                    SceneManager.SetActiveScene(spawnpoint.scene);

                    MainScr.PlayerObj.transform.position = new Vector3(spawnpoint.transform.position.x,
                        spawnpoint.transform.position.y,
                        -100);
                    PreparePlayer();
                    MainScr.PlayerObj.GetComponent<Platformer3D>().LockedPosition = false;

                    MainScr.CameraScript2D.UpdatePosition(false);
                    Show = false;
                    Destroy(spawnpoint.gameObject);
                }
            }
            else if (menu_option == 2)
            {
                // Option 2 loads Scenes[map_option] through LoadMap; debugOption is normally true
                // here because Back sets it.
                MainScr.sys_cutscene = 1;
                MainScr.TitleScreenObj.transform.gameObject.SetActive(false);
                MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
                LoadMap();
                Show = false;
            }
            else if (menu_option == 3)
            {
                // Option 3 fills the save with archives, a fixed item list and event flags. The
                // menu labels it a maximum save size test, and it stays open afterwards.
                GameData.current.UnlockAllArchives();
                var inv = GameData.inventory;
                var db = GameData.itemDatabase;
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
                inv.Add(db.GetItem("multislash"));
                inv.Add(db.GetItem("dashslash"));
                inv.Add(db.GetItem("swordrain"));
                inv.Add(db.GetItem("parry"));

                inv.Add(db.GetItem("churchkey"));
                inv.Add(db.GetItem("churchkey2"));
                inv.Add(db.GetItem("gardenkey"));
                inv.Add(db.GetItem("beacon"));

                // Item ids 400 to 416 inclusive, which is 17 items.
                for (int i = 400; i <= 416; i++)
                {
                    inv.Add(db.GetItem(i));
                }

                inv.Add(db.GetItem(900));

                // Sets event slots 0 through 170 to 1.
                for (int i = 0; i < 171; i++)
                {
                    GameData.current.MomoEvent[i] = 1;
                }
            }
        }
        else if (Controller.isButtonPressed(Controller.Keys.Back) && MainScr.sys_debug == 1)
        {
            // Toggling the menu also switches LoadMap to the debug path for later loads.
            Show = !Show;
            if (debugOption == false)
            {
                debugOption = true;
            }
        }

        if (menu_option == 2)
        {
            // Map choice moves only while option 2 is highlighted.
            if (Controller.isButtonPressed(Controller.Keys.Left) && map_option > 0)
            {
                map_option--;
            }
            else if (Controller.isButtonPressed(Controller.Keys.Right) && map_option < Scenes.Length - 1)
            {
                map_option++;
            }
        }

        if (map_option < 0)
        {
            map_option = Scenes.Length;
        }
        if (map_option > Scenes.Length)
        {
            map_option = 0;
        }

        if (Controller.isButtonPressed(Controller.Keys.Up))
        {
            menu_option--;
        }
        else if (Controller.isButtonPressed(Controller.Keys.Down))
        {
            menu_option++;
        }

        // Wraps the selection: Up on 1 gives 0 and becomes 3, and Down on 3 gives 4 and becomes 1.
        if (menu_option < 1)
        {
            menu_option = 3;
        }
        else if (menu_option > 3)
        {
            menu_option = 1;
        }
    }
}
