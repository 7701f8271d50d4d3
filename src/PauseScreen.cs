using UnityEngine;
using UnityEngine.Events;
using XInputDotNetPure;

/// <summary>
///     Controls the transitions between pause menus.
///     All menus will derive from a base TimeScaleIndependentUpdate which allows movement
///     of ui elements without being affected by timeScale = 0f
/// </summary>
public class PauseScreen : TimeScaleIndependentUpdate
{
    // Animation step and alpha
    private float step;
    private CanvasGroup canvasGroup;

    // Last known pause state
    float paused;

    // 0 - Pause
    // 1 - Inventory
    // 2 - Key config
    // 3 - Settings
    // 4 - Options
    // 5 - Controls
    // 6 - Archives
    // 7 - Map
    // 8 - Keyitems
    // 9 - Confirm
    // 10 - Records
    int menu; 

    public PauseScr pauseScr;

    // Fade speed when transitioning between menus
    public float menuFadeSpeed = 1f;

    // Wait time after picking an upgrade
    // Allows the player to view the new upgrade was learned
    public float menuLoadDelay = 5f; 

    // Links to all menu source codes
    public PauseMenuController       pauseMenuController;
    public KeyConfigController       keyConfigController;
    public InventoryController       inventoryController;
    public KeyItemsController        keyItemsController;
    public SettingsMenuController    settingsMenuController;
    public OptionsMenuController     optionsMenuController;
    public ControlsMenuController    controlsMenuController;
    public RecordsMenuController     recordsMenuController;
    public ArchivesMenuController    archivesMenuController;
    public AchievementsMenuController achievementsMenuController;
    public MapMenuController         mapMenuController;
    public StatsMenuController       statsMenuController;
    public ConfirmMenuController     confirmMenuController;

    // Sound Effects
    // 0 - Move Cursor
    // 1 - Enter Pause
    // 2 - Exit Pause
    // 3 - Select Option
    // 4 - Cancel/return
    // 5 - Dropdown/spin dial option
    // 6 - Switch tabs
    public AudioClip[] sfx;
    private AudioSource audioSource;

    // All of the different pause menus
    public GameObject[] menuPrefabs;

    // Enum of each possible menu
    public enum Menu
    {
        Pause,
        Inventory,
        KeyConfig,
        Settings,
        Options,
        Controls,
        Archives,
        Map,
        KeyItems,
        Confirm,
        Records,
        Achievements,
        Stats
    };

    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        audioSource = GetComponent<AudioSource>();
    }

    protected override void Update()
    {
        base.Update();
        // deltaTime comes from the time-scale independent base class, so step keeps moving while
        // paused.
        step += 1 * deltaTime * 60;

        // Pause screen changes
        if (paused != MainScr.sys_paused)
        {
            paused = MainScr.sys_paused;
            // Time is stopped, open main pause menu
            if (MainScr.sys_paused == 1)
            {
                // The main menu cursor is reset to the first entry every time the game is paused.
                pauseMenuController.select = 0;
                CloseMenus();
                pauseMenuController.SetActive(true, false, 0);
            }
            // Game resumed, close all menus
            else if (MainScr.sys_paused == 0)
            {
                CloseMenus();
            }
        }
        // The fade goes at 0.2 alpha per 60 Hz frame, so a full fade in or out takes about 5
        // frames.
        if (MainScr.sys_paused == 1)
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1, 0.2f * deltaTime * 60);
        else
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0, 0.2f * deltaTime * 60);
    }

    /// <summary>
    ///     Opens the given pause menu
    /// </summary>
    /// <param name="menu">Menu to open</param>
    /// <param name="flag">Special flag</param>
    public void OpenMenu(Menu menu, bool ret = false, int flag = 0)
    {
        OpenMenu((int)menu, ret, flag);
    }

    /// <summary>
    /// Index i follows the Menu enum order, so Menu values cast to int must match this list. Every
    /// other menu is turned off, and an index outside 0 to 12 closes all of them.
    /// </summary>
    public void OpenMenu(int i, bool ret = false, int flag = 0)
    {
        pauseMenuController       .SetActive(i == 0 ? true : false, true, 0);
        inventoryController       .SetActive(i == 1 ? true : false);
        keyConfigController       .SetActive(i == 2 ? true : false, ret, flag);
        settingsMenuController    .SetActive(i == 3 ? true : false, false, 0);
        optionsMenuController     .SetActive(i == 4 ? true : false, ret, 0);
        controlsMenuController    .SetActive(i == 5 ? true : false, ret);
        archivesMenuController    .SetActive(i == 6 ? true : false, false, 0);
        mapMenuController          .SetActive(i == 7 ? true : false, false, 0);
        keyItemsController        .SetActive(i == 8 ? true : false, false, 0);
        confirmMenuController     .SetActive(i == 9 ? true : false);
        recordsMenuController     .SetActive(i == 10 ? true : false, ret, 0);
        achievementsMenuController.SetActive(i == 11 ? true : false, ret, 0);
        statsMenuController       .SetActive(i == 12 ? true : false, ret, 0);
    }

    // Close all menus
    public void CloseMenus()
    {
        pauseMenuController       .SetActive(false, false, 0);
        keyConfigController       .SetActive(false, false, 0);
        inventoryController       .SetActive(false);
        settingsMenuController    .SetActive(false, false, 0);
        optionsMenuController     .SetActive(false, false, 0);
        controlsMenuController    .SetActive(false, false);
        archivesMenuController    .SetActive(false, false, 0);
        mapMenuController          .SetActive(false, false, 0);
        keyItemsController        .SetActive(false, false, 0);
        confirmMenuController     .SetActive(false);
        recordsMenuController     .SetActive(false, false, 0);
        achievementsMenuController.SetActive(false, false, 0);
        statsMenuController       .SetActive(false, false, 0);
    }

    public void PlaySFX(int index, float volume = -1.0f)
    {
        AudioClip clip = sfx[index];
        // A volume of 0 or more is scaled by master volume only and skips the sfx volume setting.
        // The default of -1 uses the sfx volume.
        audioSource.PlayOneShot(clip, volume >= 0.0f ? volume * MainScr.masterVolume : MainScr.sfxVolume * MainScr.masterVolume);
    }

    public void Unpause(bool silent = false)
    {
        // Hands off to PauseScr so that resuming is always handled in one place.
        pauseScr.Unpause(silent);
    }
}
