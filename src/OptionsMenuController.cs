/*
 * The options page of the pause screen, built on GenericMenuController. It shows four entries
 * whose labels come from MainScr.GetString by key, and moves the selection with up/down presses or
 * a held direction. On confirm it asks pauseScreen to open another menu by index and plays a
 * sound, and cancel returns to menu 0. Labels are reloaded on activation when MainScr.language has
 * changed since the last load.
 */
using TMPro;
using UnityEngine;

public class OptionsMenuController : GenericMenuController {
    public enum MenuOptions {
        GameSettings,
        Controls,
        KBControls,
        Title,
        Quit
    }

    public GameObject scrollMenu;
    private string language_xml = "EN";

    protected override void Awake () {
        base.Awake ();

        // Set the options menu maximum options number
        dr = 4;

        language_xml = MainScr.language;
        xmlStringRef = new string[] { "menu_game_settings", "menu_gamepad_controls", "menu_keyboard_controls", "menu_return_title" };
    }

    void Start () {
        language_xml = MainScr.language;
        UpdateStrings (true);
    }

    protected override void InputUpdate () {
        if (Controller.isButtonPressedUpdate (Controller.Keys.Confirm, true)) {
            if (select == (int) MenuOptions.GameSettings) {
                pauseScreen.OpenMenu (3);
                pauseScreen.PlaySFX (1);
            } else if (select == (int) MenuOptions.Controls) {
                pauseScreen.OpenMenu (2);
                pauseScreen.PlaySFX (1);
            } else if (select == (int) MenuOptions.KBControls) {
                // Gamepad and keyboard controls both open menu 2 and differ only in the extra
                // arguments passed.
                pauseScreen.OpenMenu (2, false, 1);
                pauseScreen.PlaySFX (1);
            } else if (select == (int) MenuOptions.Title) {
                pauseScreen.OpenMenu (9);
                pauseScreen.PlaySFX (1);
            }
        } else if (Controller.isButtonPressedUpdate (Controller.Keys.Cancel, true)) {
            pauseScreen.OpenMenu (0);
            pauseScreen.PlaySFX (2);
        } else if (Controller.isButtonPressedUpdate (Controller.Keys.Down, false) || Controller.isButtonPressedUpdate (Controller.Keys.LDown, false) || (selectHold >= holdDelay) && select < dr - 1) {
            select++;
            if (select >= dr) {
                select = 0;
            }
            SetSelect (select);
            pauseScreen.PlaySFX (0);
        } else if (Controller.isButtonPressedUpdate (Controller.Keys.Up, false) || Controller.isButtonPressedUpdate (Controller.Keys.LUp, false) || (selectHold <= -holdDelay) && select > 0) {
            select--;
            if (select < 0) {
                select = dr - 1;
            }
            SetSelect (select);
            pauseScreen.PlaySFX (0);
        }
    }

    protected override void OnSetActive () {
        // Update the strings in case the language was changed
        UpdateStrings ();
    }

    public void UpdateStrings (bool forced = false) {
        // Labels reload only when the language changes or when forced, as Start does.
        if (language_xml != MainScr.language || forced) {
            var texts = scrollMenu.GetComponentsInChildren<TMP_Text> ();
            language_xml = MainScr.language;
            for (int i = 0; i < dr; i++) {
                string tempString = MainScr.GetString (xmlStringRef [i]);
                texts [i].text = tempString;
            }
        }
    }
}
