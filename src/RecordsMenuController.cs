/*
 * Handles the records page of the pause screen: a five-entry vertical menu where Confirm opens the
 * chosen submenu, and Cancel or the Back entry returns to the pause menu, with a sound cue for
 * each action.
 */
using UnityEngine;


public class RecordsMenuController : GenericMenuController
{
    public enum MenuOptions
    {
        Archives,
        Map,
        Stats,
        Achievements,
        Back
    }

    /// <summary>
    /// Must equal the number of MenuOptions members, since select is wrapped within this range and
    /// cast to that enum.
    /// </summary>
    private const int menuOptions = 5;

    protected override void Awake()
    {
        base.Awake();
        languageXML = MainScr.language;
        origin = selectRT.anchoredPosition;
        prevPos = origin;
        // When hide is set, the cursor's resting position starts 64 units left of its origin.
        prevPos.x += (hide ? -64 : 0);
        nextPos = prevPos;
        menuCursor = selectRT.GetComponent<MenuCursorTSI>();
    }

    protected override void InputUpdate()
    {
        // The checks form one else-if chain, so at most one action is taken per call, with Confirm
        // taking priority over Cancel and movement.
        if(Controller.isButtonPressedUpdate(Controller.Keys.Confirm, true))
        {
            // Sound 1 marks opening a submenu, 2 going back to the pause menu, and 0 moving the
            // cursor.
            switch((MenuOptions)select)
            {
                case MenuOptions.Archives:
                    pauseScreen.OpenMenu(PauseScreen.Menu.Archives, false, 0);
                    pauseScreen.PlaySFX(1, -1f);
                    break;
                case MenuOptions.Map:
                    pauseScreen.OpenMenu(PauseScreen.Menu.Map, false);
                    pauseScreen.PlaySFX(1, -1f);
                    break;
                case MenuOptions.Stats:
                    pauseScreen.OpenMenu(PauseScreen.Menu.Stats, false);
                    pauseScreen.PlaySFX(1, -1f);
                    break;
                case MenuOptions.Achievements:
                    pauseScreen.OpenMenu(PauseScreen.Menu.Achievements, false);
                    pauseScreen.PlaySFX(1, -1f);
                    break;
                case MenuOptions.Back:
                    pauseScreen.OpenMenu(PauseScreen.Menu.Pause, false);
                    pauseScreen.PlaySFX(2, -1f);
                    break;
            }
        }
        else if(Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
        {
            // Cancel behaves the same as choosing the Back entry.
            pauseScreen.OpenMenu(PauseScreen.Menu.Pause, false);
            pauseScreen.PlaySFX(2, -1f);
        }
        else if(Controller.isButtonPressedUpdate(Controller.Keys.Down, false) ||
            Controller.isButtonPressedUpdate(Controller.Keys.LDown, false) || (selectHold >= holdDelay && select < menuOptions - 1))
        {
            // A fresh press wraps from the last entry to the first, e.g. select 4 becomes 5 and is
            // reset to 0; a held input only repeats while select is below 4, so holding stops at
            // the bottom instead of wrapping.
            select++;
            if(select > menuOptions - 1)
            {
                select = 0;
            }
            SetSelect(select, false);
            pauseScreen.PlaySFX(0, -1f);
        }
        else if(Controller.isButtonPressedUpdate(Controller.Keys.Up, false) ||
            Controller.isButtonPressedUpdate(Controller.Keys.LUp, false) || (selectHold <= -holdDelay && select > 0))
        {
            // Mirror of the Down case: presses wrap from 0 to 4, while holding stops at the top.
            select--;
            if(select < 0)
            {
                select = menuOptions - 1;
            }
            SetSelect(select, false);
            pauseScreen.PlaySFX(0, -1f);
        }
    }
}
