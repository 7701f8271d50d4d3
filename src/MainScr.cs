using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using TMPro;
using Fungus;

/// <summary>
/// The main script of the persistent scene. On waking it publishes the global objects as statics,
/// creates the shared services and game data, and on Start loads settings, strings, key bindings
/// and achievements. It also holds the global state flags and the applied settings.
/// </summary>
public class MainScr : MonoBehaviour
{
    /// <summary>
    /// Languages in the settings menu's order; gameSettingsData.language stores the index and
    /// MainScr.language the name.
    /// </summary>
    public enum Language { EN, JA, ES, PT, FR, IT, DE, ZH, TW, KO, RU }

    // Inspector references, published through the statics below on Awake.
    public GameObject player;
    public GameObject gameHUD;
    public GameObject titleScreen;
    public GameObject gameOverScreen;
    public GameObject loadingScreen;
    public GameObject mapSelector;
    public GameObject musicController;
    public GameObject camMother;
    public Camera mainCamera;
    public Camera perspectiveCamera;
    public AudioClip[] generalSFX;
    public AudioClip[] voices;          // indexed by Voice
    public Sprite[] itemIcons;
    public TextAsset[] stringFiles;     // strings files indexed by Language; a missing one falls back to EN
    public LanguageFontPair[] languageFonts;
    public Vector4 charLightVector = new Vector4(1f, 1f, -1f, 0f);

    public static MainScr main;
    public static GameObject PlayerObj, MainObj, GameHUDObj, ItemHudObj, TitleScreenObj, GameOverScreenObj,
        LoadingScreenObj, MapSelectorObj, MusicControllerObj, CamMotherObj;
    public static Camera MainCameraObj, PerspectiveCameraObj;
    public static GameObject NPCFranObj, NPCMinoriaObj, NPCPinObj, NPCCamphorObj, NPCDevoirObj, NPCHarinaObj,
        NPCPoemeObj, NPCFrikkaObj, NPCLisObj, NPCAnneObj;
    public static CameraScript2D CameraScript2D;
    public static HUDMain HUDMain;
    public static AudioSource audioSource;
    public static AudioHandler audioHandler;
    public static AchievementsManager achievementManager;
    public static MapData mapData;
    public static MapArea currentMapArea;
    public static int currentArea;
    public static string currentAreaName = string.Empty;  // string id of the area's name, kept in saves
    public static int saveSlot;

    /// <summary>
    /// The camera boundary of the loaded area scene (the box its SceneExits sits on).
    /// </summary>
    public static SceneExits CameraBoundary { get { return SceneExits.sceneExits; } }

    // Global state: 1 while paused / in a cutscene / loading a scene; sys_combatpaused counts the
    // 60ths of a second left of a hit freeze.
    public static int sys_paused, sys_cutscene, sys_scene_loading, sys_debug;
    public static float sys_combatpaused;
    public static bool debugMode = false;
    public static bool publicDemo = false;
    public static bool use_pc_settings = true;

    // World constants: one map cell is 16 by 9 units.
    public static Vector2 AreaGridSize = new Vector2(16f, 9f);
    public static float GlobalAirGravity = 30f, GlobalGroundGravity = 30f;
    public static Vector3 GlobalWind = Vector3.zero;

    // Settings; volumes, brightness, vibration and sensitivity are 0..1 fractions.
    public static float masterVolume = 1f, sfxVolume = 1f, bgmVolume = 1f, voiceVolume = 1f;
    public static float brightness = 0.5f, vibration = 0.5f, CameraSensitivity = 1f;
    public static bool CameraXAxisInverted, CameraYAxisInverted = true, vsync;
    public static int screenShake = 1, damageDisplay = 1, hudDisplay = 1;
    public static int fps = 1, resolution = 3, fullscreen = 1, texture_quality = 2;
    public static string language = "EN";
    public static InputType inputType = InputType.Keyboard;

    static XMLStrings xmlStrings;

    void Awake()
    {
        main = this;
        MainObj = gameObject;
        PlayerObj = player;
        GameHUDObj = gameHUD;
        TitleScreenObj = titleScreen;
        GameOverScreenObj = gameOverScreen;
        LoadingScreenObj = loadingScreen;
        MapSelectorObj = mapSelector;
        MusicControllerObj = musicController;
        CamMotherObj = camMother;
        MainCameraObj = mainCamera;
        PerspectiveCameraObj = perspectiveCamera;
        CameraScript2D = camMother ? camMother.GetComponent<CameraScript2D>() : null;
        HUDMain = gameHUD ? gameHUD.GetComponent<HUDMain>() : null;
        audioSource = GetComponent<AudioSource>();
        audioHandler = new AudioHandler();
        achievementManager = new AchievementsManager();

        SaveLoad.gameSettingsData = new GameSettingsData();
        SaveLoad.gameInputConfigData = new GameInputConfigData();
        reloadXml();
        ResetLight();
        GameData.current = new GameData();
    }

    void Start()
    {
        SaveLoad.LoadSettings();
        reloadXml();
        UpdateVolumeLevels();
        // The bindings start from Controller's defaults, so each slot knows its action before the
        // saved buttons and keys are read over them.
        SaveLoad.gameInputConfigData.LoadSettings();
        SaveLoad.LoadInputs();
        SaveLoad.LoadAchievementData();
    }

    void Update()
    {
        Controller.RefreshFrame();
    }

    void FixedUpdate()
    {
        Controller.RefreshFixed();
        if (sys_combatpaused > 0f) sys_combatpaused = Mathf.Max(0f, sys_combatpaused - 60f * Time.deltaTime);
    }

    /// <summary>
    /// Paused by the pause menu or frozen by a hit.
    /// </summary>
    public static bool isGlobalPaused()
    {
        return sys_paused == 1 || sys_combatpaused > 0f;
    }

    public static string GetString(string id)
    {
        return xmlStrings == null ? string.Empty : xmlStrings.getString(id);
    }

    public static Language GetLanguage(int index)
    {
        return (Language)Clamp(index, 0, (int)Language.RU);
    }

    /// <summary>
    /// The language named `name` ("EN", "JA", ...); an unknown name gives English.
    /// </summary>
    public static Language GetLanguage(string name)
    {
        for (int i = 0; i <= (int)Language.RU; i++)
        {
            if (((Language)i).ToString() == name) return (Language)i;
        }
        return Language.EN;
    }

    /// <summary>
    /// Loads the strings file of the current language; a caller that changed the language sends
    /// "UpdateLanguage" after it.
    /// </summary>
    public static void reloadXml()
    {
        if (main == null || main.stringFiles == null || main.stringFiles.Length == 0) return;
        int i = (int)GetLanguage(language);
        TextAsset file = i < main.stringFiles.Length && main.stringFiles[i] != null ? main.stringFiles[i] : main.stringFiles[0];
        if (file == null) return;
        using (StringReader reader = new StringReader(file.text))
        {
            xmlStrings = (XMLStrings)new XmlSerializer(typeof(XMLStrings)).Deserialize(reader);
        }
        xmlStrings.init();
    }

    static LanguageFontPair GetFontPair(string lang)
    {
        if (main == null || main.languageFonts == null || main.languageFonts.Length == 0) return null;
        foreach (LanguageFontPair p in main.languageFonts)
        {
            if (p != null && p.language == lang) return p;
        }
        return main.languageFonts[0];
    }

    public static Font GetCurrentLanguageFont()
    {
        LanguageFontPair p = GetFontPair(language);
        return p == null ? null : p.font;
    }

    public static TMP_FontAsset GetCurrentTMPFontAsset()
    {
        LanguageFontPair p = GetFontPair(language);
        return p == null ? null : p.tmpFont;
    }

    /// <summary>
    /// The TMP font that goes with the UI font `font`, or the current language's.
    /// </summary>
    public static TMP_FontAsset GetTMPFontAsset(Font font)
    {
        if (main != null && main.languageFonts != null)
        {
            foreach (LanguageFontPair p in main.languageFonts)
            {
                if (p != null && p.font == font) return p.tmpFont;
            }
        }
        return GetCurrentTMPFontAsset();
    }

    public static Material GetTMPMaterial(string lang, int preset)
    {
        LanguageFontPair p = GetFontPair(lang);
        if (p == null || p.materialPresets == null || preset < 0 || preset >= p.materialPresets.Length) return null;
        return p.materialPresets[preset];
    }

    public static void UpdateVolumeLevels()
    {
        if (audioSource) audioSource.volume = AudioHandler.GetLoudness(sfxVolume * masterVolume);
    }

    /// <summary>
    /// Applies the resolution (an index into GameRes.resolutions), fullscreen, vsync and texture
    /// quality (2 full size, 1 half, 0 quarter).
    /// </summary>
    public static void ApplyGraphicalSettings()
    {
        if (GameRes.resolutions.Length > 0)
        {
            Resolution r = GameRes.resolutions[Clamp(resolution, 0, GameRes.resolutions.Length - 1)];
            Screen.SetResolution(r.width, r.height, fullscreen == 1);
        }
        QualitySettings.vSyncCount = vsync ? 1 : 0;
        QualitySettings.masterTextureLimit = 2 - Clamp(texture_quality, 0, 2);
    }

    /// <summary>
    /// Sets the brightness from the settings' whole percent; the main camera's GameBrightness
    /// material takes it as _Brightness, 0.7 + b * 0.008 as FirstBrightnessSetup sets it (50 gives 1.1).
    /// </summary>
    public static void SetBrightnessInt(int b)
    {
        brightness = Clamp(b, 0, 100) / 100f;
        MainCameraObj.GetComponent<GameBrightness>().mat.SetFloat("_Brightness", 0.7f + (Clamp(b, 0, 100) * 0.2f * 0.04f));
    }

    /// <summary>
    /// Gives the characters' shared light direction back after a cutscene changed it.
    /// </summary>
    public static void ResetLight()
    {
        if (main != null) Shader.SetGlobalVector("_CharLightVector", main.charLightVector);
    }

    /// <summary>
    /// Shows the auto-hiding HUD again (player acted).
    /// </summary>
    public static void ResetHUDTimer()
    {
        if (GameHUDObj == null) return;
        foreach (HUDRender r in GameHUDObj.GetComponentsInChildren<HUDRender>()) r.Refresh();
    }

    /// <summary>
    /// Sends every companion NPC back to its start position, hidden.
    /// </summary>
    public static void ResetAllNPCS()
    {
        GameObject[] npcs = { NPCFranObj, NPCMinoriaObj, NPCPinObj, NPCCamphorObj, NPCDevoirObj, NPCHarinaObj, NPCPoemeObj, NPCFrikkaObj, NPCLisObj, NPCAnneObj };
        foreach (GameObject npc in npcs)
        {
            BaseNPCProperties p = npc ? npc.GetComponent<BaseNPCProperties>() : null;
            if (p) p.ResetToOOB();
        }
    }

    /// <summary>
    /// Enemies farther than this (horizontally) from the player stop: half the view's width plus
    /// one map cell.
    /// </summary>
    public static float GetGlobalDisableDistance()
    {
        float halfWidth = MainCameraObj ? MainCameraObj.orthographicSize * 16f / 9f : AreaGridSize.x;
        return halfWidth + AreaGridSize.x;
    }

    public static void Save()
    {
        SaveLoad.SaveData(saveSlot);
    }

    /// <summary>
    /// Spends one level's ink (player_maxxp) and raises the level, max HP by 10 and the chosen
    /// stat by 1: 0 physical attack, 1 magic attack, 2 both defences, 3 none (automatic level).
    /// </summary>
    public static void LevelUp(int stat)
    {
        Platformer3D.player_money = Mathf.Max(0, Platformer3D.player_money - Platformer3D.player_maxxp);
        Platformer3D.player_level++;
        Platformer3D.player_maxhp += 10;
        if (stat == 0) Platformer3D.phys_attack += 1;
        else if (stat == 1) Platformer3D.mag_attack += 1;
        else if (stat == 2) { Platformer3D.phys_defense += 1; Platformer3D.mag_defense += 1; }
        Platformer3D.player_maxxp = StatCalc.GetXPRequiredForLevelUp(Platformer3D.player_level);
    }

    /// <summary>
    /// A stat row of the level-up menu: the value, and "value > new value" when the selected choice
    /// (-1 none) raises it. Rows: 0-2 as in LevelUp, 3 max HP, 4 level.
    /// </summary>
    public static string LevelUpPreview(float value, int row, int select)
    {
        if (select < 0 || (row < 3 && row != select)) return value.ToString();
        return value + " > " + (value + (row == 3 ? 10 : 1));
    }

    public static Sprite GetItemIcon(int index)
    {
        if (main == null || main.itemIcons == null || index < 0 || index >= main.itemIcons.Length) return null;
        return main.itemIcons[index];
    }

    public static Sprite GetItemIcon(string iconName)
    {
        if (main == null || main.itemIcons == null) return null;
        return System.Array.Find(main.itemIcons, s => s != null && s.name == iconName);
    }

    /// <summary>
    /// The general sound effect named `clipName`, or null.
    /// </summary>
    public static AudioClip GetSFX(string clipName)
    {
        if (main == null || main.generalSFX == null) return null;
        foreach (AudioClip c in main.generalSFX)
        {
            if (c != null && c.name == clipName) return c;
        }
        return null;
    }

    public static DialogueVoiceObject GetVoice(Voice v)
    {
        return new DialogueVoiceObject(main.voices[(int)v]);
    }

    /// <summary>
    /// Gives `to` the playback settings of `from`, and its clip when copyClip is set.
    /// </summary>
    public static void CopyAudioSource(AudioSource from, AudioSource to, bool copyClip)
    {
        if (copyClip) to.clip = from.clip;
        to.volume = from.volume;
        to.pitch = from.pitch;
        to.loop = from.loop;
        to.maxDistance = from.maxDistance;
        to.spatialBlend = from.spatialBlend;
        to.playOnAwake = false;
    }

    /// <summary>
    /// XORs every byte with the key, repeated; applying it twice gives the data back (achievements.dat).
    /// </summary>
    public static byte[] ByteXOR(byte[] data, byte[] key)
    {
        byte[] result = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            result[i] = key == null || key.Length == 0 ? data[i] : (byte)(data[i] ^ key[i % key.Length]);
        }
        return result;
    }

    public static int Clamp(int v, int min, int max)
    {
        return v < min ? min : (v > max ? max : v);
    }

    /// <summary>
    /// Wraps v into min..max, so max + 1 gives min and min - 1 gives max.
    /// </summary>
    public static int Wrap(int v, int min, int max)
    {
        int range = max - min + 1;
        if (range <= 0) return min;
        return min + ((v - min) % range + range) % range;
    }

    public static string PadZeroes(string s, int length)
    {
        return s.PadLeft(length, '0');
    }

    public static Color SetColorAlpha(Color c, float a)
    {
        c.a = a;
        return c;
    }
}
