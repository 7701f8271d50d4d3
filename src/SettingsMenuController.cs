/*
 * Builds and runs a scrollable settings menu that is used either over the title screen or inside
 * the pause screen. Start lays out one row per setting, recording for each row the option it
 * edits, its label text and its value text. InputUpdate then turns directional and confirm/cancel
 * input into calls to the setters, which hold pending values in fields and only touch their own
 * row's text. BeforeSetActive reloads those fields from MainScr each time the menu opens.
 * SaveSettings is the only place that writes them back to MainScr and SaveLoad, so leaving with
 * Cancel or Back discards every edit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Fungus;

public class SettingsMenuController : GenericMenuController
{
	/// <summary>
	/// When true the menu is laid out for the title screen, adding the FPS and Language rows, and
	/// closing returns control to titleScreen instead of the pause menu.
	/// </summary>
	public bool useTitleScreen;
	public TitleScreen titleScreen;
	public PauseScreen pauseScreenReference;
	public RectTransform arrowRT;
	private CanvasGroup arrowCanvasGroup;
	/// <summary>
	/// Signed timer for a held Left or Right key; it grows with Right, shrinks with Left, and
	/// drives auto-repeat on slider rows once it passes holdDelay in either direction.
	/// </summary>
	private bool arrowVisible;
	private int scroll;
	/// <summary>
	/// Set when Apply is confirmed on the title screen; Update saves only after the menu has
	/// finished hiding.
	/// </summary>
	private bool doSaveSettings;
	private TMP_Text screenShakeText;
	private TMP_Text damageDisplayText;
	private TMP_Text hudDisplayText;
	private TMP_Text brightnessText;
	private TMP_Text masterVolumeText;
	private TMP_Text sfxVolumeText;
	private TMP_Text bgmVolumeText;
	private TMP_Text languageText;
	private TMP_Text vibrationText;
	/// <summary>
	/// Font component of the language value row, told which language to render so the name can be
	/// shown in its own script.
	/// </summary>
	private ManagedFont languageFont;
	private int resolution;
	private int fullscreen;
	private bool vsync;
	private float sliderHold;
	private bool sliderToggle;
    /// <summary>
    /// Pending values shown in the menu; they are loaded from MainScr on open and copied back only
    /// by SaveSettings.
    /// </summary>
    private int fps = 1;
    private int texture_quality = 2;
    private bool dof = true;

    private int screenShake = 1;
    private int damageDisplay = 1;
    private int hudDisplay = 2;
    /// <summary>
    /// Percent values, 0 to 100, while MainScr keeps the same settings as fractions.
    /// </summary>
    private int brightness = 100;
    private int masterVolume = 100;
    private int sfxVolume = 100;
    private int bgmVolume = 100;

    private int vibration = 50;

	private int language;

	/// <summary>
	/// Language code the row labels were last translated into; UpdateStrings compares it with
	/// MainScr.language to skip needless re-translation.
	/// </summary>
	private string language_xml = "EN";

	/// <summary>
	/// Option edited by each row, indexed by row; unused slots stay None, which InputUpdate and
	/// SetSelect treat as a row with no behaviour.
	/// </summary>
	private SettingsMenuController.MenuOptions[] selectOption = new SettingsMenuController.MenuOptions[32];

	/// <summary>
	/// Label text per row, re-translated by UpdateStrings.
	/// </summary>
	private TMP_Text[] titleComp = new TMP_Text[32];

	/// <summary>
	/// Value text per row, filled only for the PC display rows and reached through menuDict.
	/// </summary>
	private TMP_Text[] textComp = new TMP_Text[32];

	/// <summary>
	/// Maps an option to its row, but only for options whose value object was created with that
	/// option, which are FPS, Resolution, Fullscreen and VSync; ChangeSetting returns early for
	/// anything else.
	/// </summary>
	private Dictionary<SettingsMenuController.MenuOptions, int> menuDict = new Dictionary<SettingsMenuController.MenuOptions, int>();

	public MenuLineGenerator menuLineGenerator;

    public enum MenuOptions
    {
        FPS,
        Resolution,
        Fullscreen,
        VSync,
        TextureQuality,
        DOF,

        ScreenShake,
        Vibration,
        HUD,
        DamageDisplay,
        Brightness,

        Master,
        SFX,
        BGM,
        Voice,
        Language,

        Apply,
        Back,
        None
    }

    protected override void Awake()
    {
        base.Awake();
        xmlStringRef = new string[32];
        scrollLim = 12;
    }

    private void Start()
    {
        // Two selection-state slots per row: even index for the label or button, odd index for the
        // value, so 64 slots cover the 32 rows.
        menuSelectStates = new MenuSelectStateTSI[64];
        // Marks every row as empty before CreateMenuObject fills in the rows that actually exist.
        for (int i = 0; i < this.selectOption.Length; i++)
        {
            this.selectOption[i] = SettingsMenuController.MenuOptions.None;
        }
        // An explicitly assigned pause screen wins, then an existing one, then one found up the
        // hierarchy; CreateMenuObject needs its prefabs, so this must come before any row is
        // built.
        if (this.pauseScreenReference != null)
        {
            this.pauseScreen = this.pauseScreenReference;
        }
        else if (this.pauseScreen == null)
        {
            this.pauseScreen = base.GetComponentInParent<PauseScreen>();
        }
        this.canvasGroup = base.GetComponent<CanvasGroup>();
        if (this.arrowRT != null)
        {
            this.arrowCanvasGroup = this.arrowRT.GetComponent<CanvasGroup>();
            // The arrow starts hidden and SetSelect shows it only on setting rows.
            this.arrowCanvasGroup.alpha = 0f;
        }
        // Current row index, incremented after each label/value pair. With PC settings on the
        // title screen the rows come out as FPS 0 through VSync 3, ScreenShake 4 through BGM 11,
        // Language 12, Apply 13 and Back 14; without either they are ScreenShake 0 through BGM 7,
        // Apply 8 and Back 9.
        int num = 0;
        if (MainScr.use_pc_settings)
        {
            if (this.useTitleScreen)
            {
                // Each setting is two objects on the same row: a label (orientation 1) and a value
                // (orientation 2); the value text passed here is only a placeholder until
                // BeforeSetActive runs the setters.
                this.CreateMenuObject(num, 1, "setting_fps", true, SettingsMenuController.MenuOptions.FPS);
                this.textComp[num] = this.CreateMenuObject(num, 2, "60", false, SettingsMenuController.MenuOptions.FPS).GetComponent<TMP_Text>();
                num++;
            }

            this.CreateMenuObject(num, 1, "setting_resolution", true, SettingsMenuController.MenuOptions.Resolution);
            this.textComp[num] = this.CreateMenuObject(num, 2, "720p", false, SettingsMenuController.MenuOptions.Resolution).GetComponent<TMP_Text>();
            num++;
            this.CreateMenuObject(num, 1, "setting_fullscreen", true, SettingsMenuController.MenuOptions.Fullscreen);
            this.textComp[num] = this.CreateMenuObject(num, 2, "setting_on", true, SettingsMenuController.MenuOptions.Fullscreen).GetComponent<TMP_Text>();
            num++;
            this.CreateMenuObject(num, 1, "setting_vsync", true, SettingsMenuController.MenuOptions.VSync);
            this.textComp[num] = this.CreateMenuObject(num, 2, "setting_on", true, SettingsMenuController.MenuOptions.VSync).GetComponent<TMP_Text>();
            num++;
        }

        // screen shake
        this.CreateMenuObject(num, 1, "setting_screenshake", true, SettingsMenuController.MenuOptions.ScreenShake);
        // Value rows from here on are created with None, so they are kept in dedicated text fields
        // and never enter menuDict.
        this.screenShakeText = this.CreateMenuObject(num, 2, "setting_on", true, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;

        // vibration
        this.CreateMenuObject(num, 1, "setting_vibration", true, SettingsMenuController.MenuOptions.Vibration);
        this.vibrationText = this.CreateMenuObject(num, 2, "50 %", false, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;

        // hud display
        this.CreateMenuObject(num, 1, "setting_hud", true, SettingsMenuController.MenuOptions.HUD);
        this.hudDisplayText = this.CreateMenuObject(num, 2, "setting_on", true, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;

        // damage display
        this.CreateMenuObject(num, 1, "setting_damage_display", true, SettingsMenuController.MenuOptions.DamageDisplay);
        this.damageDisplayText = this.CreateMenuObject(num, 2, "setting_on", true, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;

        // brightness
        this.CreateMenuObject(num, 1, "menu_brightness", true, SettingsMenuController.MenuOptions.Brightness);
        this.brightnessText = this.CreateMenuObject(num, 2, "100 %", false, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;

        // master
        this.CreateMenuObject(num, 1, "setting_volume_master", true, SettingsMenuController.MenuOptions.Master);
        this.masterVolumeText = this.CreateMenuObject(num, 2, "100 %", false, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;

        // sfx
        this.CreateMenuObject(num, 1, "setting_volume_sfx", true, SettingsMenuController.MenuOptions.SFX);
        this.sfxVolumeText = this.CreateMenuObject(num, 2, "100 %", false, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;

        // bgm
        this.CreateMenuObject(num, 1, "setting_volume_bgm", true, SettingsMenuController.MenuOptions.BGM);
        this.bgmVolumeText = this.CreateMenuObject(num, 2, "100 %", false, SettingsMenuController.MenuOptions.None).GetComponent<TMP_Text>();
        num++;


        // language
        if (this.useTitleScreen)
        {
            this.CreateMenuObject(num, 1, "setting_language", true, SettingsMenuController.MenuOptions.Language);
            // The language row's value object needs both its text and its font component.
            GameObject gameObject = this.CreateMenuObject(num, 2, "setting_english", true, SettingsMenuController.MenuOptions.None);
            this.languageFont = gameObject.GetComponent<ManagedFont>();
            // The font override is seeded with the current language and then changed by
            // SetLanguageDisplay as the player cycles through languages.
            this.languageFont.SetOverrideLanguage(MainScr.language);
            this.languageText = gameObject.GetComponent<TMP_Text>();
            num++;
        }

        // apply / back
        this.CreateMenuObject(num, 0, "menu_apply", true, SettingsMenuController.MenuOptions.Apply);
        num++;
        this.CreateMenuObject(num, 0, "menu_back", true, SettingsMenuController.MenuOptions.Back);

        if (menuLineGenerator)
            menuLineGenerator.lines = dr + 1;

        if (this.arrowRT != null)
        {
            // Moving the arrow and then the selection highlight to the front of the sibling list
            // makes both draw behind the rows; the highlight ends up first.
            this.arrowRT.transform.SetAsFirstSibling();
        }
        this.selectRT.transform.SetAsFirstSibling();
        this.language_xml = MainScr.language;
        // Forced so the labels are translated even though language_xml was just set equal to
        // MainScr.language.
        this.UpdateStrings(true);
    }

    protected override void Update()
	{
		// A deferred save runs once the menu is inactive and its canvas has fully faded; the title
		// screen is re-enabled only after the settings are written.
		if (this.doSaveSettings && !this.active && this.canvasGroup.alpha == 0f)
		{
			this.SaveSettings();
			this.doSaveSettings = false;
			if (this.useTitleScreen && this.titleScreen)
			{
				this.titleScreen.SetActive(true);
			}
		}
		base.Update();
	}

	protected override void InputUpdate()
	{
		if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm, true))
		{
			// Confirm does nothing on setting rows; only Apply and Back react.
			if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Apply || this.selectOption[this.select] == SettingsMenuController.MenuOptions.Back)
			{
				if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Apply)
				{
					// On the title screen the save is deferred to Update, otherwise it is applied
					// at once before the pause menu is reopened.
					if (this.useTitleScreen && this.titleScreen)
					{
						this.doSaveSettings = true;
					}
					else
					{
						this.SaveSettings();
					}
					this.pauseScreen.PlaySFX(1, -1f);
				}
				else
				{
					this.pauseScreen.PlaySFX(2, -1f);
				}
				if (this.useTitleScreen && this.titleScreen)
				{
					this.SetSelect(-1, false);
					// When a save is pending, Update reactivates the title screen after saving, so
					// it must not be activated here too.
					if (!this.doSaveSettings)
					{
						this.titleScreen.SetActive(true);
					}
					this.active = false;
				}
				else
				{
					// Back inside the pause screen reopens the pause screen's menu 4.
					this.pauseScreen.OpenMenu(4, true, 0);
				}
			}
		}
		else if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
		{
			// Cancel leaves without saving; the edits are lost because BeforeSetActive reloads
			// every value from MainScr the next time the menu opens.
			if (this.useTitleScreen && this.titleScreen)
			{
				this.SetSelect(-1, false);
				this.titleScreen.SetActive(true);
				this.active = false;
			}
			else
			{
				this.pauseScreen.OpenMenu(4, true, 0);
			}
			this.pauseScreen.PlaySFX(2, -1f);
		}
		else if (Controller.isButtonPressedUpdate(Controller.Keys.Down, false) || Controller.isButtonPressedUpdate(Controller.Keys.LDown, false) || (this.selectHold >= this.holdDelay && this.select < dr))
		{
			this.select++;
            if (this.select > dr)
			{
				this.select = 0;
			}
			this.SetSelect(this.select, false);
			this.pauseScreen.PlaySFX(0, -1f);
			this.sliderHold = 0f;
		}
		else if (Controller.isButtonPressedUpdate(Controller.Keys.Up, false) || Controller.isButtonPressedUpdate(Controller.Keys.LUp, false) || (this.selectHold <= -this.holdDelay && this.select > 0))
		{
			this.select--;
			if (this.select < 0)
			{
                this.select = dr;
			}
			this.SetSelect(this.select, false);
			this.pauseScreen.PlaySFX(0, -1f);
			this.sliderHold = 0f;
		}
		else if (Controller.isButtonPressedUpdate(Controller.Keys.Right, false) || Controller.isButtonPressedUpdate(Controller.Keys.LRight, false) || this.sliderHold >= this.holdDelay || Controller.isButtonPressedUpdate(Controller.Keys.Left, false) || Controller.isButtonPressedUpdate(Controller.Keys.LLeft, false) || this.sliderHold <= -this.holdDelay)
		{
			// Direction of this frame's press: +1 for Right, -1 for Left, 0 when both or neither
			// are pressed.
			int num = ((Controller.isButtonPressedUpdate(Controller.Keys.Right, false) || Controller.isButtonPressedUpdate(Controller.Keys.LRight, false)) ? 1 : 0) - ((Controller.isButtonPressedUpdate(Controller.Keys.Left, false) || Controller.isButtonPressedUpdate(Controller.Keys.LLeft, false)) ? 1 : 0);
			// Without a fresh press, only the five percent sliders use the held-key timer, so
			// toggles and cycling options change only on new presses.
			if (num == 0 && (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Brightness || this.selectOption[this.select] == SettingsMenuController.MenuOptions.Vibration|| this.selectOption[this.select] == SettingsMenuController.MenuOptions.SFX || this.selectOption[this.select] == SettingsMenuController.MenuOptions.BGM || this.selectOption[this.select] == SettingsMenuController.MenuOptions.Master))
			{
                num = ((this.sliderHold >= this.holdDelay) ? 1 : 0) - ((this.sliderHold <= -this.holdDelay) ? 1 : 0);
            }
			if (num != 0)
			{
                // This first chain covers the PC display rows, which store their value through
                // ChangeSetting.
                if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.VSync)
                {
                    this.ChangeSetting(SettingsMenuController.MenuOptions.VSync, !this.vsync);
                    this.pauseScreen.PlaySFX(0, -1f);
                }
                else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.TextureQuality)
                {
                    if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.TextureQuality)
                    {
                        // MainScr.Wrap keeps the stepped index within the given bounds; for FPS
                        // and TextureQuality that is 0 to 2, for Resolution it is every index of
                        // GameRes.resolutions.
                        num = MainScr.Wrap(this.texture_quality + num, 0, 2);
                        this.ChangeSetting(SettingsMenuController.MenuOptions.TextureQuality, num);
                    }
                    this.pauseScreen.PlaySFX(0, -1f);
                }
                else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.FPS)
                {
                    num = MainScr.Wrap(this.fps + num, 0, 2);
                    this.ChangeSetting(SettingsMenuController.MenuOptions.FPS, num);
                    this.pauseScreen.PlaySFX(0, -1f);
                }
                else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Resolution)
                {
                    num = MainScr.Wrap(this.resolution + num, 0, GameRes.resolutions.Length - 1);
                    this.ChangeSetting(SettingsMenuController.MenuOptions.Resolution, num);
                    this.pauseScreen.PlaySFX(0, -1f);
                }
                else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Fullscreen)
                {
                    num = MainScr.Wrap(this.fullscreen + num, 0, 1);
                    this.ChangeSetting(SettingsMenuController.MenuOptions.Fullscreen, num);
                    this.pauseScreen.PlaySFX(0, -1f);
                }

                // A separate chain for the general settings, whose setters bound the value
                // themselves.
                if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.ScreenShake)
				{
					this.SetScreenShake(this.screenShake + num);
					this.pauseScreen.PlaySFX(0, -1f);
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.HUD)
				{
					this.SetHUDDisplay(this.hudDisplay + num);
					this.pauseScreen.PlaySFX(0, -1f);
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.DamageDisplay)
				{
					this.SetDamageDisplay(this.damageDisplay + num);
					this.pauseScreen.PlaySFX(0, -1f);
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Language)
				{
					this.SetLanguageDisplay(this.language + num);
					this.pauseScreen.PlaySFX(0, -1f);
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Brightness)
				{
					int previousBrightness = this.brightness;
					// Sliders move in steps of 5, e.g. 100 + 5 × -1 = 95; at 0 or 100 the setter
					// clamps, the value is unchanged and no sound is played.
					this.SetBrightness(this.brightness + 5 * num);
					if (previousBrightness != this.brightness)
					{
						this.pauseScreen.PlaySFX(0, -1f);
					}
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.SFX)
				{
					int previousSfxVolume = this.sfxVolume;
					this.SetSFXVolume(this.sfxVolume + 5 * num);
					if (previousSfxVolume != this.sfxVolume)
					{
						// The preview sound plays at the new level as a fraction, e.g. 85 % gives
						// 0.85, so the player hears the volume being chosen.
						this.pauseScreen.PlaySFX(0, (float)this.sfxVolume / 100f);
					}
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.BGM)
				{
					int previousBgmVolume = this.bgmVolume;
					this.SetBGMVolume(this.bgmVolume + 5 * num);
					if (previousBgmVolume != this.bgmVolume)
					{
						this.pauseScreen.PlaySFX(0, (float)this.bgmVolume / 100f);
					}
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Master)
				{
					int previousMasterVolume = this.masterVolume;
					this.SetMasterVolume(this.masterVolume + 5 * num);
					if (previousMasterVolume != this.masterVolume)
					{
						this.pauseScreen.PlaySFX(0, (float)this.masterVolume / 100f);
					}
				}
				else if (this.selectOption[this.select] == SettingsMenuController.MenuOptions.Vibration)
				{
					int previousVibration = this.vibration;
					this.SetVibration(this.vibration + 5 * num);
					if (previousVibration != this.vibration)
					{
						this.pauseScreen.PlaySFX(0, -1f);
					}
				}
			}
		}
		// Holding both directions cancels any hold in progress.
		if (Controller.isButtonDownUpdate(Controller.Keys.Right) && Controller.isButtonDownUpdate(Controller.Keys.Left))
		{
			this.sliderHold = 0f;
		}
		else if (Controller.isButtonDownUpdate(Controller.Keys.Right))
		{
			// After the timer reaches holdDelay and InputUpdate has used it for a step, it drops
			// back to holdReset; the next repeat comes when it climbs to holdDelay again.
			// Switching from Left to Right first resets it to zero.
			if (this.sliderHold >= this.holdDelay)
			{
				this.sliderHold = this.holdReset;
			}
			else if (this.sliderHold < 0f)
			{
				this.sliderHold = 0f;
			}
			else
			{
				this.sliderHold += this.deltaTime;
			}
		}
		else if (Controller.isButtonDownUpdate(Controller.Keys.Left))
		{
			// Same logic mirrored for Left, using negative values.
			if (this.sliderHold <= -this.holdDelay)
			{
				this.sliderHold = -this.holdReset;
			}
			else if (this.sliderHold > 0f)
			{
				this.sliderHold = 0f;
			}
			else
			{
				this.sliderHold -= this.deltaTime;
			}
		}
		else
		{
			this.sliderHold = 0f;
		}
	}

	protected override void BeforeSetActive()
	{
		// Not forced, so labels are re-translated only if the language changed since they were
		// last drawn.
		this.UpdateStrings(false);
		// Clears a pending save left from a previous close so reopening does not save stale
		// values.
		this.doSaveSettings = false;
		if (MainScr.use_pc_settings)
		{
			// Every value is reloaded from MainScr, discarding anything edited but not applied in
			// an earlier visit.
			this.ChangeSetting(SettingsMenuController.MenuOptions.VSync, MainScr.vsync);
			this.ChangeSetting(SettingsMenuController.MenuOptions.Fullscreen, MainScr.fullscreen);
			if (this.useTitleScreen)
			{
				this.ChangeSetting(SettingsMenuController.MenuOptions.FPS, MainScr.fps);
			}
			this.ChangeSetting(SettingsMenuController.MenuOptions.Resolution, MainScr.resolution);
			this.ChangeSetting(SettingsMenuController.MenuOptions.TextureQuality, MainScr.texture_quality);
		}
		this.SetHUDDisplay(MainScr.hudDisplay);
		this.SetDamageDisplay(MainScr.damageDisplay);
		this.SetScreenShake(MainScr.screenShake);
		// MainScr stores fractions, so they are scaled to percent and rounded; a stored 0.75 shows
		// as 75 %, and rounding absorbs float error that would otherwise truncate a value to one
		// below the intended percent.
		this.SetVibration(Mathf.RoundToInt(MainScr.vibration*100));
		this.SetMasterVolume(Mathf.RoundToInt(MainScr.masterVolume * 100f));
		this.SetSFXVolume(Mathf.RoundToInt(MainScr.sfxVolume * 100f));
		this.SetBGMVolume(Mathf.RoundToInt(MainScr.bgmVolume * 100f));
		this.SetBrightness(Mathf.RoundToInt(MainScr.brightness * 100f));
		if (this.useTitleScreen)
		{
			// The stored language code is upper-cased and turned into the index used by
			// SetLanguageDisplay.
			this.SetLanguageDisplay((int)MainScr.GetLanguage(MainScr.language.ToUpper()));
		}
	}

	protected override void OnSetActive()
	{
		if (this.arrowCanvasGroup != null)
		{
			this.arrowCanvasGroup.alpha = 0f;
		}
		// Row 0 is selected immediately, which also snaps the highlight and resets scrolling.
		this.SetSelect(0, true);
	}

	private void SetDamageDisplay(int v)
	{
		// The stored value comes from MainScr.Wrap with bounds 0 and 1: 0 shows Off and 1 shows
		// On; any other result leaves the text as it was.
		this.damageDisplay = MainScr.Wrap(v, 0, 1);
		switch (this.damageDisplay)
		{
		case 0:
			this.damageDisplayText.text = MainScr.GetString("setting_off");
			return;
		case 1:
			this.damageDisplayText.text = MainScr.GetString("setting_on");
			return;
		default:
			return;
		}
	}

	private void SetHUDDisplay(int v)
	{
		// Three states bounded to 0 to 2: 0 Off, 1 Auto, 2 On.
		this.hudDisplay = MainScr.Wrap(v, 0, 2);
		switch (this.hudDisplay)
		{
		case 0:
			this.hudDisplayText.text = MainScr.GetString("setting_off");
			return;
		case 1:
			this.hudDisplayText.text = MainScr.GetString("setting_auto");
			return;
		case 2:
			this.hudDisplayText.text = MainScr.GetString("setting_on");
			return;
		default:
			return;
		}
	}

	private void SetLanguageDisplay(int v)
	{
		// Only the title-screen layout creates the language row, so elsewhere this call leaves the
		// language field untouched.
		if (this.languageText != null)
		{
			// The index order 0 to 10 must match the language enumeration used by
			// MainScr.GetLanguage, since SaveSettings converts this same index back to a language
			// code.
			this.language = MainScr.Wrap(v, 0, 10);
			switch (this.language)
			{
			case 0:
				this.languageText.text = MainScr.GetString("setting_english");
				break;
			case 1:
				this.languageText.text = MainScr.GetString("setting_japanese");
				break;
			case 2:
				this.languageText.text = MainScr.GetString("setting_spanish");
				break;
			case 3:
				this.languageText.text = MainScr.GetString("setting_ptbr");
				break;
			case 4:
				this.languageText.text = MainScr.GetString("setting_french");
				break;
			case 5:
				this.languageText.text = MainScr.GetString("setting_italian");
				break;
			case 6:
				this.languageText.text = MainScr.GetString("setting_german");
				break;
			case 7:
				this.languageText.text = MainScr.GetString("setting_schinese");
				break;
			case 8:
				this.languageText.text = MainScr.GetString("setting_tchinese");
				break;
			case 9:
				this.languageText.text = MainScr.GetString("setting_korean");
				break;
			case 10:
				this.languageText.text = MainScr.GetString("setting_russian");
				break;
			}
			if (this.languageFont != null)
			{
				// The font is switched to the selected language so its name renders with glyphs
				// for that language.
				this.languageFont.SetOverrideLanguage(MainScr.GetLanguage(this.language).ToString());
			}
		}
	}

	private void SetScreenShake(int v)
	{
		// Stored as 1 for On and 0 for Off after passing through MainScr.Wrap with bounds 0 and 1.
		this.screenShake = MainScr.Wrap(v, 0, 1);
		this.screenShakeText.text = ((this.screenShake == 1) ? MainScr.GetString("setting_on") : MainScr.GetString("setting_off"));
	}

	private void SetBrightness(int v)
	{
		// Skips the update, value included, when the brightness text does not exist.
		if (this.brightnessText)
		{
			// Clamps to 0 to 100 rather than wrapping: 105 becomes 100 and -5 becomes 0.
			this.brightness = ((v > 100) ? 100 : ((v < 0) ? 0 : v));
			this.brightnessText.text = this.brightness + " %";
		}
	}

	private void SetSFXVolume(int v)
	{
		this.sfxVolume = ((v > 100) ? 100 : ((v < 0) ? 0 : v));
		this.sfxVolumeText.text = this.sfxVolume + " %";
	}

	private void SetBGMVolume(int v)
	{
		this.bgmVolume = ((v > 100) ? 100 : ((v < 0) ? 0 : v));
		this.bgmVolumeText.text = this.bgmVolume + " %";
	}

	private void SetMasterVolume(int v)
	{
		this.masterVolume = ((v > 100) ? 100 : ((v < 0) ? 0 : v));
		this.masterVolumeText.text = this.masterVolume + " %";
	}

	private void SetVibration(int v)
	{
        this.vibration = ((v > 100) ? 100 : ((v < 0) ? 0 : v));
        this.vibrationText.text = this.vibration + " %";
    }

	/// <summary>
	/// Commits the pending values in three stages: the runtime values in MainScr, the persisted
	/// settings data, then language, brightness and volume effects.
	/// </summary>
	private void SaveSettings()
	{
		MainScr.screenShake = this.screenShake;
		MainScr.damageDisplay = this.damageDisplay;
		MainScr.hudDisplay = this.hudDisplay;
		// MainScr receives fractions, e.g. 80 % becomes 0.8.
		MainScr.brightness = this.brightness / 100f;
		MainScr.masterVolume = this.masterVolume / 100f;
		MainScr.sfxVolume = this.sfxVolume / 100f;
		MainScr.bgmVolume = this.bgmVolume / 100f;
        MainScr.vibration = this.vibration / 100f;

        // FPS is committed only on the title screen because the pause layout has no FPS row, so
        // its field would still hold the default.
        if (MainScr.use_pc_settings)
		{
			if (this.useTitleScreen)
			{
				MainScr.fps = this.fps;
			}
			MainScr.resolution = this.resolution;
			MainScr.fullscreen = this.fullscreen;
			MainScr.vsync = this.vsync;
			MainScr.texture_quality = this.texture_quality;

            MainScr.ApplyGraphicalSettings();


            // Frame-rate index 0 caps at 30, 1 at 60, and anything else sets -1, which Unity
            // treats as the platform's default rate.
            switch (MainScr.fps)
            {
                case 0:
                    Application.targetFrameRate = 30;
                    break;
                case 1:
                    Application.targetFrameRate = 60;
                    break;
                default:
                    Application.targetFrameRate = -1;
                    break;
            }
        }

        // The saved data keeps whole percents, not the fractions MainScr holds.
        GameSettingsData gameSettingsData = SaveLoad.gameSettingsData;
		gameSettingsData.damageDisplay = this.damageDisplay;
		gameSettingsData.hudDisplay = MainScr.hudDisplay;
		gameSettingsData.screenShake = MainScr.screenShake;
		gameSettingsData.brightness = this.brightness;
		gameSettingsData.masterVolume = this.masterVolume;
		gameSettingsData.sfxVolume = this.sfxVolume;
		gameSettingsData.bgmVolume = this.bgmVolume;
		gameSettingsData.vibration = this.vibration;
		// Outside the title screen there is no language row, so the current language is saved
		// unchanged.
		if (this.useTitleScreen)
		{
			gameSettingsData.language = this.language;
		}
		else
		{
			gameSettingsData.language = (int)MainScr.GetLanguage(MainScr.language);
		}
		if (MainScr.use_pc_settings)
		{
			if (this.useTitleScreen)
			{
				gameSettingsData.fps = this.fps;
			}
			gameSettingsData.resolution = this.resolution;
			gameSettingsData.fullscreen = this.fullscreen;
			gameSettingsData.vsync = this.vsync;
			gameSettingsData.texture_quality = this.texture_quality;
		}
		if (this.useTitleScreen)
		{
			string currentLanguage = MainScr.language;
			// Switching language reloads the string tables and broadcasts UpdateLanguage only when
			// the code actually changed.
			MainScr.language = MainScr.GetLanguage(this.language).ToString();
			if (currentLanguage != MainScr.language)
			{
				MainScr.reloadXml();
				EventManager.TriggerEvent("UpdateLanguage");
			}
		}
		MainScr.SetBrightnessInt(this.brightness);
		this.doSaveSettings = false;
		// Persistence runs after every MainScr value has been set, and the volume levels are
		// refreshed last from those new values.
		SaveLoad.SaveSettings();
		MainScr.UpdateVolumeLevels();
	}

	private void ChangeSetting(SettingsMenuController.MenuOptions m, int i)
	{
		// Options with no value row in menuDict are ignored, which also covers calls made while PC
		// settings are off.
		if (!this.menuDict.ContainsKey(m))
		{
			return;
		}
		// Row index used to reach that row's value text in textComp.
		int text = this.menuDict[m];
		string str = string.Empty;
		switch (m)
		{
		case SettingsMenuController.MenuOptions.FPS:
			// MainScr.Clamp keeps the value within the listed bounds; for FPS, 0 shows 30, 1 shows
			// 60 and 2 shows Unlimited.
			this.fps = MainScr.Clamp(i, 0, 2);
			if (this.fps == 0)
			{
				str = "30";
			}
			else if (this.fps == 1)
			{
				str = "60";
			}
			else if (this.fps == 2)
			{
				str = MainScr.GetString("setting_unlimited");
			}
			this.textComp[text].text = str;
			return;
		case SettingsMenuController.MenuOptions.Fullscreen:
			this.fullscreen = MainScr.Clamp(i, 0, 1);
			if (this.fullscreen == 0)
			{
				str = MainScr.GetString("setting_off");
			}
			else if (this.fullscreen == 1)
			{
				str = MainScr.GetString("setting_on");
			}
			else if (this.fullscreen == 2)
			{
				str = MainScr.GetString("setting_borderless");
			}
			this.textComp[text].text = str;
			return;
		case SettingsMenuController.MenuOptions.Resolution:
        {
            Resolution[] res = GameRes.resolutions;
            this.resolution = MainScr.Clamp(i, 0, res.Length - 1);
            // Shows the chosen entry of GameRes.resolutions as width and height, e.g. "1280 x
            // 720".
            str = string.Format("{0} x {1}", res[resolution].width, res[resolution].height);
            this.textComp[text].text = str;
            return;
        }
        case SettingsMenuController.MenuOptions.TextureQuality:
        {
            this.texture_quality = MainScr.Clamp(i, 0, 2);
            if (this.texture_quality == 0) str = MainScr.GetString("setting_low");
            else if (this.texture_quality == 1) str = MainScr.GetString("setting_medium");
            else if (this.texture_quality == 2) str = MainScr.GetString("setting_high");
            this.textComp[text].text = str;
            return;
        }
        default:
			return;
		}
	}

	/// <summary>
	/// The boolean overload handles VSync only; any other option found in menuDict is left
	/// untouched.
	/// </summary>
	private void ChangeSetting(SettingsMenuController.MenuOptions m, bool b)
	{
		if (!this.menuDict.ContainsKey(m))
		{
			return;
		}
		int value = this.menuDict[m];
		switch (m)
		{
		case SettingsMenuController.MenuOptions.VSync:
			this.vsync = b;
			this.textComp[value].text = ((this.vsync) ? MainScr.GetString("setting_on") : MainScr.GetString("setting_off"));
			break;
		}
	}

	private GameObject CreateMenuObject(int pos, int orientation, string text, bool isXmlString = false, SettingsMenuController.MenuOptions o = SettingsMenuController.MenuOptions.None)
	{
		// Keys for labels and buttons are stored per row so UpdateStrings can re-translate them
		// later; value keys are translated once and not kept.
		if (isXmlString)
		{
			if (orientation == 1 || orientation == 0)
			{
				this.xmlStringRef[pos] = text;
			}
			text = MainScr.GetString(text);
		}
		// The orientation doubles as the index into the pause screen's menu prefabs: 0 button, 1
		// label, 2 value.
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.pauseScreen.menuPrefabs[orientation], this.scrollMenuRT.transform, false);
		// Rows are stacked 64 units apart downward, so row 3 sits at y = -192, matching the
		// offsets SetSelect uses for the arrow and highlight.
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, (float)(pos * -64));
		if (gameObject.GetComponent<Text>())
		{
			gameObject.GetComponent<Text>().text = text;
		}
		else if (gameObject.GetComponent<TMP_Text>())
		{
			gameObject.GetComponent<TMP_Text>().text = text;
		}
		gameObject.name = text;
		// dr tracks the highest row index created and serves as the last selectable row for
		// wrap-around. It is a GenericMenuController field, so each menu keeps its own.
		dr = ((pos > dr) ? pos : dr);
		// A None call never overwrites the option already set for the row by its label call.
		if (o != SettingsMenuController.MenuOptions.None)
		{
			this.selectOption[pos] = o;
			// Only the first value object created for an option is recorded in menuDict.
			if (orientation == 2 && !this.menuDict.ContainsKey(o))
			{
				this.menuDict.Add(o, pos);
			}
		}
		if (orientation == 1 || orientation == 0)
		{
			this.titleComp[pos] = gameObject.GetComponent<TMP_Text>();
			// Label and button states go in the even slot of the row and value states in the odd
			// slot, so SetSelect can highlight both together.
			this.menuSelectStates[pos * 2] = gameObject.GetComponent<MenuSelectStateTSI>();
		}
		else if (orientation == 2)
		{
			this.menuSelectStates[pos * 2 + 1] = gameObject.GetComponent<MenuSelectStateTSI>();
		}
		return gameObject;
	}

	public void UpdateStrings(bool forced = false)
	{
		// Walks every row up to dr; each row must have had a label or button created, otherwise
		// xmlStringRef and titleComp would have no entry for it. Value texts are not touched here;
		// the setters refresh them through GetString.
		if (this.language_xml != MainScr.language || forced)
		{
			this.language_xml = MainScr.language;
			for (int i = 0; i <= dr; i++)
			{
				string @string = MainScr.GetString(this.xmlStringRef[i]);
				this.titleComp[i].text = @string;
			}
		}
	}

	public void SetSelect(int s, bool immediate = false)
	{
		// A negative index hides the selection without changing select; the arrow logic below then
		// still reads the previously selected row.
		if (s >= 0)
		{
			// Coming back from hidden clears prevSelect and resets the cursor so the highlight
			// does not animate from a stale row.
			if (this.hide)
			{
				this.hide = false;
				this.prevSelect = -1;
				if (this.menuCursor)
				{
					this.menuCursor.Reset();
				}
			}
			this.select = s;
			if (this.arrowRT)
			{
				this.arrowRT.anchoredPosition = new Vector2(0f, (float)(this.select * -64));
			}
		}
		else
		{
			this.hide = true;
			this.prevSelect = -1;
		}
		if (immediate)
		{
			// Immediate mode snaps the highlight to the row, e.g. row 5 at y = -320, and resets
			// scrolling to the top.
			Vector2 anchoredPosition = this.selectRT.anchoredPosition;
			anchoredPosition.y = (float)(this.select * 64 * -1);
			this.selectRT.anchoredPosition = anchoredPosition;
			this.prevPos = anchoredPosition;
			this.prevSelect = -1;
			this.scroll = 0;
			this.scrollPos = 0;
			this.scrollMenuRT.transform.localPosition = Vector2.zero;
		}
		// Marks both halves of the selected row as selected and every other row as not; while
		// hidden, nothing is selected.
		for (int i = 0; i < this.menuSelectStates.Length / 2; i++)
		{
			if (this.menuSelectStates[i * 2] != null)
			{
				this.menuSelectStates[i * 2].selected = (!this.hide && s == i);
			}
			if (this.menuSelectStates[i * 2 + 1] != null)
			{
				this.menuSelectStates[i * 2 + 1].selected = (!this.hide && s == i);
			}
		}
		if (this.arrowCanvasGroup != null)
		{
			// The arrow shows on setting rows and hides on Apply and Back, which take no left or
			// right input.
			if (this.selectOption[this.select] != SettingsMenuController.MenuOptions.Apply && this.selectOption[this.select] != SettingsMenuController.MenuOptions.Back)
			{
				this.arrowCanvasGroup.alpha = 1f;
			}
			else
			{
				this.arrowCanvasGroup.alpha = 0f;
			}
		}
	}
}
