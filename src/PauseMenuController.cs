/*
 * The top page of the pause screen, built on GenericMenuController with four entries. Confirm
 * opens the inventory, key items, records or options menu by index through pauseScreen, and cancel
 * unpauses. Up/down moves the selection with a sound, wrapping at the ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuController : GenericMenuController {

    public enum Menu {
        Inventory,
        KeyItems,
        Records,
        Options,
    }

    protected override void Awake () {
        base.Awake ();

        // Set the pause menu maximum options number
        dr = 4;
    }

    protected override void InputUpdate () {
        if (Controller.isButtonPressedUpdate (Controller.Keys.Confirm, true)) {
            if (select == (int) Menu.Inventory) {
                pauseScreen.OpenMenu (1);
                pauseScreen.PlaySFX (1);
            } if (select == (int) Menu.KeyItems) {
                pauseScreen.OpenMenu(8);
                pauseScreen.PlaySFX (1);
            } if (select == (int) Menu.Records) {
                pauseScreen.OpenMenu (10);
                pauseScreen.PlaySFX (1);
            } if (select == (int) Menu.Options) {
                pauseScreen.OpenMenu (4);
                pauseScreen.PlaySFX (1);
            }
        } else if (Controller.isButtonPressedUpdate (Controller.Keys.Cancel, true)) {
            pauseScreen.Unpause ();
        } else if (Controller.isButtonPressedUpdate (Controller.Keys.Down, false) || Controller.isButtonPressedUpdate (Controller.Keys.LDown, false) || (selectHold >= holdDelay && select < dr - 1)) {
            select++;
            if (select > dr - 1) {
                select = 0;
            }
            SetSelect (select);
            pauseScreen.PlaySFX (0);
        } else if (Controller.isButtonPressedUpdate (Controller.Keys.Up, false) || Controller.isButtonPressedUpdate (Controller.Keys.LUp, false) || (selectHold <= -holdDelay && select > 0)) {
            select--;
            if (select < 0) {
                select = dr - 1;
            }
            SetSelect (select);
            pauseScreen.PlaySFX (0);
        }
    }
}
