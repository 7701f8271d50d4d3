/*
 * A pause-menu screen lists each rebindable control with its current keyboard key or gamepad
 * button, and lets the player rebind, reset to defaults, apply or leave. Awake fills the key-label
 * table and the two conflict groups. Start builds the rows in a fixed order, and BeforeSetActive
 * picks keyboard or gamepad mode, reloads settings and redraws the icons each time the screen
 * opens. While binding is set, InputUpdate waits for the next key or button, gives it to the
 * selected row, swaps it away from a clashing control in the same group and redraws the icons;
 * otherwise it moves the cursor and runs the button rows. Binding data lives in the keys array,
 * which is the saved config's own array, indexed by MenuOption value.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class KeyConfigController : GenericMenuController
{
    /// <summary>
    /// Values up to Map double as indices into keys and are the bindable rows; confirming a row
    /// whose value is below None starts a rebind, so new bindable options must sit before None. The
    /// enum count minus one gives dr, the number of selectable rows.
    /// </summary>
    public enum MenuOption
    {
        Attack,
        Jump,
        PrevItem,
        NextItem,
        UseItem,
        Dodge,
        Interact,
        Summon,
        Up,
        Down,
        Left,
        Right,
        Confirm,
        Cancel,
        Map,
        None,
        Apply,
        Default,
        Back
    }

    /// <summary>
    /// One control's binding: the logical key plus the gamepad button and keyboard key assigned to
    /// it.
    /// </summary>
    public struct KeyProp
    {
        public Controller.Keys key;
        public Controller.GamePadButtons button;
        public KeyCode keyCode;
        /// <summary>
        /// Copies the live bindings for k from Controller's mapping arrays, indexed by the key's
        /// numeric value.
        /// </summary>
        public void Load(Controller.Keys k)
        {
            key = k;
            button = Controller.gamepadMapping[(int)k];
            keyCode = Controller.keyboardMapping[(int)k];
        }
        /// <summary>
        /// resetType picks what is overwritten: 0 writes both, 1 only the gamepad button, 2 only
        /// the keyboard key; key is always set. Example: Set(k, b, kc, 2) keeps the old button.
        /// </summary>
        public void Set(Controller.Keys k, Controller.GamePadButtons b, KeyCode kc, int resetType = 0)
        {
            key = k;
            if(resetType == 0 || resetType == 1) button = b;
            if(resetType == 0 || resetType == 2) keyCode = kc;
        }
    }

    /// <summary>
    /// Row index to option, so the cursor position select can be turned into an index into keys.
    /// </summary>
    private MenuOption[] selectOption;
    private HUDMain hudMain;
    /// <summary>
    /// Replaced in Start by the saved config's array; arrays are references, so edits here change
    /// that array directly.
    /// </summary>
    private KeyProp[] keys = new KeyProp[8];
    /// <summary>
    /// Title text per row, filled by CreateMenuObject and relabelled by UpdateStrings.
    /// </summary>
    private TMP_Text[] titleComp = new TMP_Text[32];
    /// <summary>
    /// Static and shared by every instance; short labels for keys whose KeyCode name is long or not
    /// a symbol. Keys not listed fall back to their KeyCode name.
    /// </summary>
    public static Dictionary<KeyCode, string> keyStrings = new Dictionary<KeyCode, string>();
    /// <summary>
    /// Row object per option, used to find where to draw that option's binding.
    /// </summary>
    private Dictionary<MenuOption, GameObject> menuObjects;
    public TMP_Text inputModeText;
    public GameObject bindingPrefab;
    public GameObject overlay;

    /// <summary>
    /// Chooses whether rows show and capture keyboard keys or gamepad buttons; set again from flag
    /// in BeforeSetActive.
    /// </summary>
    public InputType inputMode = InputType.Gamepad;

    /// <summary>
    /// True while waiting for the next key or button to bind to the selected row.
    /// </summary>
    private bool binding;

    private float menu_height = 0;

    /// <summary>
    /// Set after Apply; InputUpdate then ignores other input until the input freeze ends, then
    /// leaves the screen.
    /// </summary>
    private bool exiting;

    /// <summary>
    /// Conflict groups: a new binding only swaps with another control in the same group as the one
    /// being rebound.
    /// </summary>
    private List<Controller.Keys> btnGroupNavigation;
    private List<Controller.Keys> btnGroupActions;

    /// <summary>
    /// Next free row index; spacer lines do not consume one.
    /// </summary>
    private int menu_option_pos;

    public MenuButtonPrompt menuButtonPrompt;
    public MenuLineGenerator menuLineGenerator;

    protected override void Awake()
    {
        base.Awake();
        // Sized like titleComp; holds the untranslated string key of each row so UpdateStrings can
        // relabel it later.
        xmlStringRef = new string[32];

        menuObjects = new Dictionary<MenuOption, GameObject>();

        useMenuInstanceSpacing = true;

        // Cleared first because Dictionary.Add throws on a key already present and the table is
        // static, so a second Awake would otherwise fail.
        keyStrings.Clear();
        keyStrings.Add(KeyCode.UpArrow, "↑");
        keyStrings.Add(KeyCode.LeftArrow, "←");
        keyStrings.Add(KeyCode.RightArrow, "→");
        keyStrings.Add(KeyCode.DownArrow, "↓");
        keyStrings.Add(KeyCode.Backspace, "Backspace");
        keyStrings.Add(KeyCode.Delete, "Del");
        keyStrings.Add(KeyCode.Insert, "Ins");
        keyStrings.Add(KeyCode.Clear, "Clr");
        keyStrings.Add(KeyCode.Return, "Return");
        keyStrings.Add(KeyCode.Escape, "Esc");
        keyStrings.Add(KeyCode.PageDown, "Page Down");
        keyStrings.Add(KeyCode.PageUp, "Page Up");
        //number keys (Shift won't change them)
        keyStrings.Add(KeyCode.Alpha0, "0");
        keyStrings.Add(KeyCode.Alpha1, "1");
        keyStrings.Add(KeyCode.Alpha2, "2");
        keyStrings.Add(KeyCode.Alpha3, "3");
        keyStrings.Add(KeyCode.Alpha4, "4");
        keyStrings.Add(KeyCode.Alpha5, "5");
        keyStrings.Add(KeyCode.Alpha6, "6");
        keyStrings.Add(KeyCode.Alpha7, "7");
        keyStrings.Add(KeyCode.Alpha8, "8");
        keyStrings.Add(KeyCode.Alpha9, "9");
        //number keys (Shift required)
        keyStrings.Add(KeyCode.Exclaim, "!");
        keyStrings.Add(KeyCode.DoubleQuote, "\"");
        keyStrings.Add(KeyCode.Hash, "#");
        keyStrings.Add(KeyCode.Dollar, "$");
        keyStrings.Add(KeyCode.Ampersand, "&");
        keyStrings.Add(KeyCode.Quote, "'");
        keyStrings.Add(KeyCode.LeftParen, "{");
        keyStrings.Add(KeyCode.RightParen, "}");
        keyStrings.Add(KeyCode.Asterisk, "*");
        keyStrings.Add(KeyCode.Plus, "+");
        keyStrings.Add(KeyCode.Comma, ",");
        keyStrings.Add(KeyCode.Minus, "-");
        keyStrings.Add(KeyCode.Period, ".");
        keyStrings.Add(KeyCode.Slash, "/");
        keyStrings.Add(KeyCode.Backslash, "\\");
        keyStrings.Add(KeyCode.Colon, ":");
        keyStrings.Add(KeyCode.Semicolon, ";");
        keyStrings.Add(KeyCode.Equals, "=");
        keyStrings.Add(KeyCode.LeftBracket, "[");
        keyStrings.Add(KeyCode.RightBracket, "]");
        keyStrings.Add(KeyCode.BackQuote, "`");
        //modifier keys
        keyStrings.Add(KeyCode.LeftAlt, "L Alt");
        keyStrings.Add(KeyCode.LeftControl, "L Ctrl");
        keyStrings.Add(KeyCode.LeftShift, "L Shift");
        keyStrings.Add(KeyCode.RightAlt, "R Alt");
        keyStrings.Add(KeyCode.RightControl, "R Ctrl");
        keyStrings.Add(KeyCode.RightShift, "R Shift");
        keyStrings.Add(KeyCode.CapsLock, "Caps Lock");
        //numpad digits
        keyStrings.Add(KeyCode.Keypad0, "Numpad 0");
        keyStrings.Add(KeyCode.Keypad1, "Numpad 1");
        keyStrings.Add(KeyCode.Keypad2, "Numpad 2");
        keyStrings.Add(KeyCode.Keypad3, "Numpad 3");
        keyStrings.Add(KeyCode.Keypad4, "Numpad 4");
        keyStrings.Add(KeyCode.Keypad5, "Numpad 5");
        keyStrings.Add(KeyCode.Keypad6, "Numpad 6");
        keyStrings.Add(KeyCode.Keypad7, "Numpad 7");
        keyStrings.Add(KeyCode.Keypad8, "Numpad 8");
        keyStrings.Add(KeyCode.Keypad9, "Numpad 9");
        //numpad symbols
        keyStrings.Add(KeyCode.KeypadDivide, "Numpad /");
        keyStrings.Add(KeyCode.KeypadEnter, "Numpad Enter");
        keyStrings.Add(KeyCode.KeypadEquals, "Numpad =");
        keyStrings.Add(KeyCode.KeypadMinus, "Numpad -");
        keyStrings.Add(KeyCode.KeypadMultiply, "Numpad *");
        keyStrings.Add(KeyCode.KeypadPeriod, "Numpad .");
        keyStrings.Add(KeyCode.KeypadPlus, "Numpad +");

        keyStrings.Add(KeyCode.Numlock, "Num Lock");

        // Menu movement and confirm/cancel controls.
        btnGroupNavigation = new List<Controller.Keys>();
        btnGroupNavigation.Add(Controller.Keys.Up);
        btnGroupNavigation.Add(Controller.Keys.Down);
        btnGroupNavigation.Add(Controller.Keys.Left);
        btnGroupNavigation.Add(Controller.Keys.Right);
        btnGroupNavigation.Add(Controller.Keys.Confirm);
        btnGroupNavigation.Add(Controller.Keys.Cancel);

        // Gameplay controls.
        btnGroupActions = new List<Controller.Keys>();
        btnGroupActions.Add(Controller.Keys.Jump);
        btnGroupActions.Add(Controller.Keys.MeleeAttack);
        btnGroupActions.Add(Controller.Keys.Dodge);
        btnGroupActions.Add(Controller.Keys.UseItem);
        btnGroupActions.Add(Controller.Keys.SwitchItemL);
        btnGroupActions.Add(Controller.Keys.SwitchItemR);
        btnGroupActions.Add(Controller.Keys.Interact);
        btnGroupActions.Add(Controller.Keys.Summon);
    }

    // Use this for initialization
    void Start ()
    {
        // hudMain supplies the gamepad button sprites and the keyboard key frames.
        hudMain = MainScr.GameHUDObj.GetComponent<HUDMain>();
        // With 19 enum values, minus None gives 18, which equals the number of row-creating calls
        // below (type 0 or 1); spacer calls (-1) take no slot.
        dr = System.Enum.GetValues(typeof(MenuOption)).Length - 1;
        menuSelectStates = new MenuSelectStateTSI[dr];

        selectOption = new MenuOption[dr];
        menuInstances = new GameObject[dr];

        keys = SaveLoad.gameInputConfigData.keyProps;

        //Movement settings
        CreateMenuObject(0, "keyconfig_up", MenuOption.Up);
        // Row index follows this call order, not the enum: row 0 is Up and row 4 is Jump, which is
        // why selectOption maps rows to options.
        CreateMenuObject(0, "keyconfig_down", MenuOption.Down);
        CreateMenuObject(0, "keyconfig_left", MenuOption.Left);
        CreateMenuObject(0, "keyconfig_right", MenuOption.Right);
        // Positions so far: Up at y 0, Down -64, Left -128, Right -192; this spacer adds 48, so
        // Jump sits at -304.
        CreateMenuObject(-1);
        //Gameplay settings
        CreateMenuObject(0, "keyconfig_jump", MenuOption.Jump);
        CreateMenuObject(0, "keyconfig_attack", MenuOption.Attack);
        CreateMenuObject(0, "keyconfig_dodge", MenuOption.Dodge);
        CreateMenuObject(0, "keyconfig_use_item", MenuOption.UseItem);
        CreateMenuObject(0, "keyconfig_previous_item", MenuOption.PrevItem);
        CreateMenuObject(0, "keyconfig_next_item", MenuOption.NextItem);
        CreateMenuObject(0, "keyconfig_interact", MenuOption.Interact);
        CreateMenuObject(0, "keyconfig_summon", MenuOption.Summon);
        CreateMenuObject(0, "menu_map", MenuOption.Map);
        //Menu settings
        CreateMenuObject(-1);
        CreateMenuObject(0, "ui_confirm", MenuOption.Confirm);
        CreateMenuObject(0, "ui_cancel", MenuOption.Cancel);
        //Back button
        CreateMenuObject(-1);
        // Type 1 rows are plain buttons with the binding display hidden.
        CreateMenuObject(1, "menu_apply", MenuOption.Apply);
        CreateMenuObject(1, "menu_reset_defaults", MenuOption.Default);
        CreateMenuObject(1, "menu_back", MenuOption.Back);

        // Unity UI draws earlier siblings first, so the selection highlight renders behind its
        // later siblings.
        selectRT.transform.SetAsFirstSibling();
        languageXML = MainScr.language;
        // Forced because languageXML was just set to the current language, which would otherwise
        // skip the refresh.
        UpdateStrings(true);
        overlay.SetActive(false);
    }

    /// <summary>
    /// Handles one mode per frame, in priority order: waiting to exit after Apply, capturing a
    /// binding, or moving around the menu.
    /// </summary>
    protected override void InputUpdate()
    {
        if (Controller.isFrozen() && MainScr.sys_paused == 1) Controller.FreezeUpdate();
        if (exiting)
        {
            // Nothing else is handled until the freeze set on Apply ends; then the screen returns
            // to menu 4 with the select sound.
            if (!Controller.isFrozen())
            {
                pauseScreen.OpenMenu(4, true, 0);
                pauseScreen.PlaySFX(3); // Select Option
            }
            return;
        }

        if (binding)
        {
            //binding a key
            if (Input.GetKeyDown(KeyCode.Escape) || Controller.isInputPressedUpdate(Controller.GamePadButtons.Start, false) || Input.GetKeyDown(KeyCode.Return))
            {
                // Escape, Return or the gamepad Start button end binding without changing
                // anything; because this check comes first, Start can't be bound on a gamepad, and
                // the scan below skips Escape and Return, so they can't be bound either.
                SetBinding(false);
            }
            else if (inputMode == InputType.Keyboard)
            {
                //detect keyboard input
                for (int i = 1; i <= (int)KeyCode.LeftAlt; i++)
                {
                    // Scans KeyCode values 1 through LeftAlt; mouse and joystick codes lie above
                    // that range and are never bound.
                    KeyCode kc = (KeyCode)i;

                    if (kc == KeyCode.Return || kc == KeyCode.Escape || kc == KeyCode.None)
                        continue;

                    // The first pressed key found wins, and the break below ends the scan, so one
                    // press produces one binding.
                    if (Input.GetKeyDown(kc))
                    {
                        //If a key is already set to the key we are currently binding then override with the old key
                        Controller.Keys prevK = keys[(int)selectOption[select]].key;
                        // prevKC is kept so a control already using kc can take the old key in
                        // exchange. Example: with Jump on Z and Attack on X, binding Jump to X
                        // gives Attack Z.
                        KeyCode prevKC = keys[(int)selectOption[select]].keyCode;

                        // The swap search runs only within the group holding the rebound key; a
                        // key in neither list skips it, so its new binding can duplicate another.
                        // The prevK test stops the row matching itself, and only the first clash
                        // found is swapped.
                        if (btnGroupNavigation.Contains(prevK))
                        {
                            //search all and find the one that's supposed to be bound to this
                            for (int e = 0; e < keys.Length; e++)
                            {
                                if (btnGroupNavigation.Contains(keys[e].key))
                                {
                                    //match the current key's button but not what we are trying to bind it to, and do not match yourself
                                    if (prevK != keys[e].key && keys[e].keyCode == kc)
                                    {
                                        //allow to swap with conflicting binding
                                        keys[e].keyCode = prevKC;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (btnGroupActions.Contains(prevK))
                        {
                            //search all and find the one that's supposed to be bound to this
                            for (int e = 0; e < keys.Length; e++)
                            {
                                if (btnGroupActions.Contains(keys[e].key))
                                {
                                    //match the current key's button but not what we are trying to bind it to, and do not match yourself
                                    if (prevK != keys[e].key && keys[e].keyCode == kc)
                                    {
                                        //allow to swap with conflicting binding
                                        keys[e].keyCode = prevKC;
                                        break;
                                    }
                                }
                            }
                        }

                        Controller.setInputFreeze(2);
                        // Written straight into the config's array; in this class it is only saved
                        // through Apply.
                        keys[(int)selectOption[select]].keyCode = kc;
                        ReloadIcons();

                        SetBinding(false);
                        
                        break;
                    }
                }
            }
            else
            {
                //detect gamepad input
                Controller.GamePadButtons gb;
                // isAnyInputPressedUpdate reports the pressed button in gb; the mode is checked
                // again because this branch runs for any mode other than Keyboard.
                if (inputMode == InputType.Gamepad && Controller.isAnyInputPressedUpdate(out gb, false))
                {
                    //If a key is already set to the key we are currently binding then override with the old key
                    Controller.Keys prevK = keys[(int)selectOption[select]].key;
                    // Same swap rule as the keyboard path, applied to buttons: the first clashing
                    // control in the group receives prevGB.
                    Controller.GamePadButtons prevGB = keys[(int)selectOption[select]].button;

                    if (btnGroupNavigation.Contains(prevK))
                    {
                        //search all and find the one that's supposed to be bound to this
                        for (int e = 0; e < keys.Length; e++)
                        {
                            if (btnGroupNavigation.Contains(keys[e].key))
                            {
                                //match the current key's button but not what we are trying to bind it to, and do not match yourself
                                if (prevK != keys[e].key && keys[e].button == gb)
                                {
                                    //allow to swap with conflicting binding
                                    keys[e].button = prevGB;
                                    break;
                                }
                            }
                        }
                    }
                    else if (btnGroupActions.Contains(prevK))
                    {
                        //search all and find the one that's supposed to be bound to this
                        for (int e = 0; e < keys.Length; e++)
                        {
                            if (btnGroupActions.Contains(keys[e].key))
                            {
                                //match the current key's button but not what we are trying to bind it to, and do not match yourself
                                if (prevK != keys[e].key && keys[e].button == gb)
                                {
                                    //allow to swap with conflicting binding
                                    keys[e].button = prevGB;
                                    break;
                                }
                            }
                        }
                    }

                    Controller.setInputFreeze(2);
                    keys[(int)selectOption[select]].button = gb;
                    ReloadIcons();

                    SetBinding(false);
                }
            }
        }
        else
        {
            //moving around the menu
            if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm, true))
            {
                //Confirm
                if (select >= 0 && (int)selectOption[select] < (int)MenuOption.None)
                {
                    //rebind a key
                    SetBinding(true);
                }
                else if (selectOption[select] == MenuOption.Apply)
                {
                    //apply settings and save game
                    SaveLoad.gameInputConfigData.ApplySettings();
                    // Applies and saves, then sets exiting so leaving waits for the input freeze,
                    // handled at the top of InputUpdate.
                    SaveLoad.SaveInputs();
                    Controller.setInputFreeze(2);
                    
                    exiting = true;
                }
                else if (selectOption[select] == MenuOption.Back)
                {
                    // Back, like the Cancel key below, returns to menu 4 without calling
                    // ApplySettings or SaveInputs.
                    pauseScreen.OpenMenu(4, true, 0);
                    pauseScreen.PlaySFX(4); // Cancel/return
                }
                else if (selectOption[select] == MenuOption.Default)
                {
                    //reset settings to their default values
                    SetDefaultBindings();
                    // SetDefaultBindings resets only the current mode's half of each binding, so
                    // icons are redrawn straight after.
                    ReloadIcons();
                    pauseScreen.PlaySFX(3); // Select Option
                }
            }
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
            {
                // Cancel works from any row, not only from Back.
                pauseScreen.OpenMenu(4, true, 0);
                pauseScreen.PlaySFX(4); // Cancel/return
            }
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Down, false) || Controller.isButtonPressedUpdate(Controller.Keys.LDown, false) || selectHold >= holdDelay && select < (dr - 1))
            {
                //move down
                select++;
                // && binds tighter than ||, so a press always moves and wraps, while a held
                // direction (selectHold at or past holdDelay) only moves while not on the last
                // row. Example: with dr 18, a press on row 17 wraps to row 0, but holding stops at
                // 17.
                if (select > (dr - 1)) select = 0;
                SetSelect(select);
                pauseScreen.PlaySFX(0); // Move Cursor
            }
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Up, false) || Controller.isButtonPressedUpdate(Controller.Keys.LUp, false) || (selectHold <= -holdDelay && select > 0))
            {
                //move up
                select--;
                // Mirror of the down case: a press on row 0 wraps to row 17, while holding stops
                // at row 0.
                if (select < 0) select = dr - 1;
                SetSelect(select);
                pauseScreen.PlaySFX(0); // Move Cursor
            }
        }
    }

    protected override void BeforeSetActive()
    {
        // Runs each time the screen opens, so a previous exit or unfinished binding does not carry
        // over.
        exiting = false;
        binding = false;

        // flag 1 selects keyboard mode; any other value selects gamepad.
        if(flag == 1)
            inputMode = InputType.Keyboard;
        else
            inputMode = InputType.Gamepad;

        // Not forced, so rows are relabelled only if the language changed since the last refresh.
        UpdateStrings();
        
        // LoadSettings is called before ReloadIcons so the icons are drawn from the stored config.
        SaveLoad.gameInputConfigData.LoadSettings();
        ReloadIcons();

        select = 0;

        overlay.SetActive(false);

        menuButtonPrompt.ResetToDefault();
    }

    //edits each menu object with corresponding icons for key mapping
    void ReloadIcons()
    {
        // Walks keys by MenuOption value; values with no row are skipped inside
        // UpdateMenuOptionSprite. Keyboard mode passes null because the frame is chosen there from
        // the label length.
        for (int i = 0; i < keys.Length; i++)
        {
            if(inputMode == InputType.Gamepad)
                UpdateMenuOptionSprite((MenuOption)i, hudMain.GetInputButtonSprite(keys[i].button));
            else if(inputMode == InputType.Keyboard)
                UpdateMenuOptionSprite((MenuOption)i, null);
        }
    }

    //creates an instance in the menu with the enum specified
    void CreateMenuObject(int type, string text = "", MenuOption o = MenuOption.None)
    {
        // type -1 adds a 48-unit spacer line and no row; type 0 adds a binding row; type 1 adds a
        // button row. Child 0 of the prefab is the binding display and child 1 carries both the
        // title text and the highlight state.
        int index = menu_option_pos;
        if (type == -1)
        {
            //Line Definition
            menu_height += 48;
            menuLineGenerator.AddLines(1, 48, true);
            return;
        }
        menuLineGenerator.AddLines(1, 64, false);

        //PARSE STRING
        xmlStringRef[index] = text; //reference string for all language references
        // The untranslated key stays in xmlStringRef; only the shown text is translated.
        text = MainScr.GetString(text); //replace string with the given language

        GameObject go = Instantiate(bindingPrefab, scrollMenuRT.transform, false);
        // The row sits at the running height, which then grows by 64.
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(go.GetComponent<RectTransform>().anchoredPosition.x, -menu_height);
        go.transform.GetChild(1).GetComponent<TMP_Text>().text = text;
        go.name = text;
        titleComp[index] = go.transform.GetChild(1).GetComponent<TMP_Text>();

        //hide the binding display for options that are not bindings
        if(type == 1)
        {
            // Button rows hide the binding display.
            go.transform.GetChild(0).gameObject.SetActive(false);
        }
        selectOption[index] = o;

        // Rows for None are not recorded, and a second row for the same option would not replace
        // the first.
        if (o != MenuOption.None && !menuObjects.ContainsKey(o))
        {
            menuObjects.Add(o, go);
        }

        menuInstances[index] = go;
        menuSelectStates[index] = go.transform.GetChild(1).GetComponent<MenuSelectStateTSI>();
        menu_option_pos++;
        menu_height += 64;
    }

    /// <summary>
    /// Draws one option's binding into its row's child 0, whose own child 0 holds the Image; an
    /// option with no row does nothing.
    /// </summary>
    void UpdateMenuOptionSprite(MenuOption o, Sprite spr)
    {
        if(menuObjects.ContainsKey(o))
        {
            GameObject go = menuObjects[o];
            TMP_Text buttonText = go.transform.GetChild(0).GetComponentInChildren<TMP_Text>();
            Vector2 sizeDelta = new Vector2(100.0f, 100.0f);

            // Keyboard: the label is the KeyCode name unless keyStrings has one; labels over 3
            // characters use the wide frame 1 at 245 by 100. Example: LeftShift shows "L Shift" (7
            // characters) wide, Escape shows "Esc" (3) at the default 100 by 100.
            if(inputMode == InputType.Keyboard)
            {
                spr = hudMain.GetInputKeyboardSprite(0);
                buttonText.text = keys[(int)o].keyCode.ToString();
                if (keyStrings.ContainsKey(keys[(int)o].keyCode)) buttonText.text = keyStrings[keys[(int)o].keyCode];
                if(buttonText.text.Length > 3)
                {
                    spr = hudMain.GetInputKeyboardSprite(1);
                    sizeDelta = new Vector2(245.0f, 100.0f);
                }
                go.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = spr;
            }
            else
            {
                // Gamepad: no text, and the sprite passed in from ReloadIcons is shown at 100 by
                // 100.
                buttonText.text = string.Empty;
                go.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = spr;
            }

            // Both the frame and its image are sized every call, so switching to gamepad clears
            // any wide size left from keyboard mode.
            go.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = sizeDelta;
            go.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = sizeDelta;

            TMP_Text text = go.transform.GetChild(1).GetComponent<TMP_Text>();
            // The title's alpha is set back to fully opaque.
            text.color = MainScr.SetColorAlpha(text.color, 1.0f);
        }
    }

    public void SetDefaultBindings()
    {
        // Maps mode to 1 for gamepad, 2 for keyboard and 0 otherwise; these line up with
        // KeyProp.Set's resetType codes (button only, key only, both).
        int inputIndex = 0;
        if(inputMode == InputType.Gamepad)
            inputIndex = 1;
        else if(inputMode == InputType.Keyboard)
            inputIndex = 2;
        SaveLoad.gameInputConfigData.LoadDefaults(inputIndex);
    }

    public void UpdateStrings(bool forced = false)
    {
        // Skips the work unless the language changed or the caller forces it.
        if (languageXML != MainScr.language || forced)
        {
            languageXML = MainScr.language;
            //re-render each string position with the relevant language

            for (int i = 0; i < dr; i++)
            {
                // Relies on titleComp and xmlStringRef entries 0 to dr-1 having been filled by the
                // rows built in Start.
                string text = MainScr.GetString(xmlStringRef[i]);

                titleComp[i].text = text;
            }

            // The mode label is cleared on every refresh.
            inputModeText.text = string.Empty;
        }
    }

    /// <summary>
    /// A negative s hides the highlight instead of moving it, and select keeps its old value.
    /// </summary>
    public void SetSelect(int s, bool immediate = false)
    {
        if (menuSelectStates.Length == 0) return;

        //toggles on if the cursor was off the screen
        if (s >= 0)
        {
            // Coming back from hidden resets prevSelect and the cursor.
            if (hide)
            {
                hide = false;
                prevSelect = -1;
                if (menuCursor) menuCursor.Reset();
            }
            select = s;
        }
        else
        {
            hide = true;
            prevSelect = -1;
        }
        if (immediate)
        {
            Vector2 newPos = origin;
            // Snaps straight to the row: origin moved down by select times optionSpacing, e.g.
            // select 3 with a spacing of 64 sits 192 below origin.
            newPos.y += (float)select * optionSpacing * -1.0f;

            selectRT.anchoredPosition = newPos;
            prevPos = newPos;
            prevSelect = -1;
        }

        //Setting Cursor highlight
        for (int i = 0; i < menuSelectStates.Length; i++)
        {
            // When visible, only row s is highlighted; when hidden, none is.
            if (menuSelectStates[i] != null)
                menuSelectStates[i].selected = (hide == false && s == i);
        }
    }

    private void SetBinding(bool b)
    {
        // The overlay shows exactly while binding.
        binding = b;
        overlay.SetActive(b);

        if(binding)
        {
            // Each entry raises PauseScr.pauseInputBuffer by one; leaving caps it at 1 instead of
            // lowering it by one, so repeated entries can't leave it high.
            PauseScr.pauseInputBuffer++;

            menuButtonPrompt.SetVisibleAll(false);
        }
        else
        {
            if(PauseScr.pauseInputBuffer > 1) PauseScr.pauseInputBuffer = 1;

            menuButtonPrompt.ResetToDefault();
        }
    }
}
