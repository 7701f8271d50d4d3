using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title menu: Continue, New Game, Load Game, Settings and Quit, and a list of save slots for New
/// Game and Load Game. Games start and load through SaveLoad on the chosen slot (MainScr.saveSlot).
/// The object stays active while Settings is open, and is switched off once a game starts.
/// </summary>
public class TitleScreen : MonoBehaviour
{
    /// <summary>
    /// Summary of one save slot as SaveLoad.GetSaveFileData reads it; newGame marks an empty slot.
    /// </summary>
    public class SaveSlotData
    {
        public bool newGame;
        public string saveArea;
        public string level;
        public string playTime;

        public SaveSlotData(bool newGame, string saveArea, string level, string playTime)
        {
            this.newGame = newGame;
            this.saveArea = saveArea;
            this.level = level;
            this.playTime = playTime;
        }
    }

    public enum MenuOption { Continue, NewGame, LoadGame, Settings, Quit }

    /// <summary>
    /// One text per MenuOption, in its order.
    /// </summary>
    public Text[] optionTexts;
    /// <summary>
    /// One text per save slot.
    /// </summary>
    public Text[] slotTexts;
    public int slotCount = 3;
    public CanvasGroup slotGroup;
    public RectTransform cursor;
    public Vector3 cursorOffset = new Vector3(-48f, 0f, 0f);
    public SettingsMenuController settingsMenu;
    /// <summary>
    /// Runs the first-launch brightness prompt and then loads the opening area.
    /// </summary>
    public FirstBrightnessSetup brightnessSetup;
    public int titleBGM = -1;
    /// <summary>
    /// 0 move, 1 confirm, 2 cancel.
    /// </summary>
    public AudioClip[] sfx;

    private bool active;
    private bool slotMode;
    private bool slotModeNew;
    private int select;
    private int mainSelect;
    private float inputWait;
    private SaveSlotData[] slots;
    private CanvasGroup canvasGroup;
    private AudioSource source;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        source = GetComponent<AudioSource>();
        if (optionTexts == null) optionTexts = new Text[0];
        if (slotTexts == null) slotTexts = new Text[0];
        slots = new SaveSlotData[slotCount];
    }

    void Start()
    {
        Reset();
    }

    /// <summary>
    /// Back to the title after a game: main menu on Continue, slots re-read, HUD hidden.
    /// </summary>
    public void Reset()
    {
        slotMode = false;
        mainSelect = 0;
        MainScr.sys_cutscene = 1;
        if (MainScr.GameHUDObj)
            MainScr.GameHUDObj.SetActive(false);
        if (titleBGM >= 0 && MainScr.MusicControllerObj)
            MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(titleBGM, true, true);
        // Starts on Continue when there is something to continue, else on New Game.
        RefreshSlots();
        select = ContinueSlot() >= 0 ? (int)MenuOption.Continue : (int)MenuOption.NewGame;
        SetActive(true);
    }

    /// <summary>
    /// Gives the title the input (true) or hands it to another menu such as Settings (false). The
    /// first moments after activation ignore input, so the press that returned here does not also
    /// pick an entry.
    /// </summary>
    public void SetActive(bool a)
    {
        active = a;
        if (a)
        {
            inputWait = 0.2f;
            RefreshSlots();
            UpdateTexts();
        }
    }

    /// <summary>
    /// Starts a new game on MainScr.saveSlot through the brightness prompt, which loads the first
    /// area; its intro writes the game's first save.
    /// </summary>
    public void StartGame()
    {
        if (GameData.current == null)
            GameData.current = new GameData();
        GameData.current.ResetData();
        MainScr.PlayerObj.GetComponent<Platformer3D>().DefaultStats();
        Platformer3D.ClearStatusEffects();
        Platformer3D.Dead = false;
        Leave();
        brightnessSetup.StartBrightnessSetup();
    }

    void LoadGame(int slot)
    {
        MainScr.saveSlot = slot;
        if (GameData.current == null)
            GameData.current = new GameData();
        Leave();
        SaveLoad.LoadData(slot);
    }

    void Leave()
    {
        active = false;
        if (MainScr.MusicControllerObj)
            MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(true);
        gameObject.SetActive(false);
    }

    void RefreshSlots()
    {
        for (int i = 0; i < slots.Length; i++)
            slots[i] = SaveLoad.GetSaveFileData(i);
    }

    /// <summary>
    /// The slot Continue loads: the last one used if it holds a save, else the first that does;
    /// -1 if all are empty.
    /// </summary>
    int ContinueSlot()
    {
        if (MainScr.saveSlot >= 0 && MainScr.saveSlot < slots.Length && slots[MainScr.saveSlot] != null && !slots[MainScr.saveSlot].newGame)
            return MainScr.saveSlot;
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] != null && !slots[i].newGame)
                return i;
        }
        return -1;
    }

    void Update()
    {
        // Unscaled, as the title may be shown while time is stopped.
        float dt = Time.unscaledDeltaTime;
        if (canvasGroup)
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, active ? 1f : 0f, 4f * dt);
        if (slotGroup)
            slotGroup.alpha = Mathf.MoveTowards(slotGroup.alpha, active && slotMode ? 1f : 0f, 8f * dt);
        UpdateCursor(dt);
        if (!active)
            return;
        if (inputWait > 0f)
        {
            inputWait -= dt;
            return;
        }
        int count = slotMode ? slots.Length : (int)MenuOption.Quit + 1;
        if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm, true))
        {
            if (slotMode) ConfirmSlot();
            else ConfirmOption();
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
        {
            if (slotMode)
            {
                slotMode = false;
                select = mainSelect;
                PlaySFX(2);
                UpdateTexts();
            }
        }
        else if (count > 0 && (Controller.isButtonPressedUpdate(Controller.Keys.Down) || Controller.isButtonPressedUpdate(Controller.Keys.LDown)))
        {
            select = (select + 1) % count;
            PlaySFX(0);
            UpdateTexts();
        }
        else if (count > 0 && (Controller.isButtonPressedUpdate(Controller.Keys.Up) || Controller.isButtonPressedUpdate(Controller.Keys.LUp)))
        {
            select = (select + count - 1) % count;
            PlaySFX(0);
            UpdateTexts();
        }
    }

    void ConfirmOption()
    {
        switch ((MenuOption)select)
        {
            case MenuOption.Continue:
                int slot = ContinueSlot();
                if (slot < 0)
                    return;
                PlaySFX(1);
                LoadGame(slot);
                return;
            case MenuOption.NewGame:
            case MenuOption.LoadGame:
                // Load Game only makes sense with a save somewhere.
                if (select == (int)MenuOption.LoadGame && ContinueSlot() < 0)
                    return;
                PlaySFX(1);
                mainSelect = select;
                slotMode = true;
                slotModeNew = select == (int)MenuOption.NewGame;
                select = slotModeNew ? FirstEmptySlot() : ContinueSlot();
                UpdateTexts();
                return;
            case MenuOption.Settings:
                if (settingsMenu == null)
                    return;
                PlaySFX(1);
                // Settings hands back through SetActive(true) when it closes.
                active = false;
                settingsMenu.SetActive(true);
                return;
            case MenuOption.Quit:
                PlaySFX(1);
                Application.Quit();
                return;
        }
    }

    void ConfirmSlot()
    {
        if (slotModeNew)
        {
            PlaySFX(1);
            MainScr.saveSlot = select;
            StartGame();
        }
        else if (!slots[select].newGame)
        {
            PlaySFX(1);
            LoadGame(select);
        }
    }

    int FirstEmptySlot()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].newGame)
                return i;
        }
        return 0;
    }

    void UpdateTexts()
    {
        bool canContinue = ContinueSlot() >= 0;
        string[] labels = { "title_continue", "title_newgame", "title_load", "title_settings", "title_quit" };
        for (int i = 0; i < optionTexts.Length; i++)
        {
            bool usable = canContinue || (i != (int)MenuOption.Continue && i != (int)MenuOption.LoadGame);
            optionTexts[i].text = i < labels.Length ? MainScr.GetString(labels[i]) : string.Empty;
            SetAlpha(optionTexts[i], !usable ? 0.25f : (!slotMode && select == i ? 1f : 0.5f));
        }
        for (int i = 0; i < slotTexts.Length && i < slots.Length; i++)
        {
            SaveSlotData d = slots[i];
            string s = MainScr.GetString("title_slot") + " " + (i + 1) + "   ";
            if (d.newGame)
                s += MainScr.GetString("title_empty");
            else
            {
                // The area is a string key; without a string for it the key itself is shown.
                string area = string.IsNullOrEmpty(d.saveArea) ? string.Empty : MainScr.GetString(d.saveArea);
                if (string.IsNullOrEmpty(area))
                    area = d.saveArea;
                s += (area.Length > 0 ? area + "   " : string.Empty) + MainScr.GetString("ui_lv") + " " + d.level + "   " + d.playTime;
            }
            slotTexts[i].text = s;
            bool usable = slotModeNew || !d.newGame;
            SetAlpha(slotTexts[i], !usable ? 0.25f : (slotMode && select == i ? 1f : 0.5f));
        }
    }

    void UpdateCursor(float dt)
    {
        if (cursor == null)
            return;
        Text[] list = slotMode ? slotTexts : optionTexts;
        if (select < 0 || select >= list.Length)
            return;
        Vector3 target = list[select].transform.position + cursorOffset;
        cursor.position = Vector3.Lerp(cursor.position, target, Mathf.Min(1f, 12f * dt));
    }

    static void SetAlpha(Text t, float a)
    {
        Color c = t.color;
        c.a = a;
        t.color = c;
    }

    void PlaySFX(int i)
    {
        if (source != null && sfx != null && i < sfx.Length)
            MainScr.audioHandler.PlayOneShot(source, sfx[i], AudioHandler.AudioType.SFX);
    }
}
