using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls page of the pause menu: lists each action with its keyboard key and gamepad button as
/// currently mapped, refreshed each time it opens. Cancel or Confirm goes back to Options.
/// </summary>
public class ControlsMenuController : GenericMenuController
{
    /// <summary>
    /// One text per action in the order of actions; extra entries are left blank.
    /// </summary>
    public Text[] bindingTexts;

    private static readonly Controller.Keys[] actions = {
        Controller.Keys.MeleeAttack, Controller.Keys.Jump, Controller.Keys.SwitchItemL, Controller.Keys.SwitchItemR,
        Controller.Keys.UseItem, Controller.Keys.Dodge, Controller.Keys.Interact, Controller.Keys.Summon,
        Controller.Keys.Up, Controller.Keys.Down, Controller.Keys.Left, Controller.Keys.Right,
        Controller.Keys.Confirm, Controller.Keys.Cancel, Controller.Keys.Map
    };

    /// <summary>
    /// The string id naming each action, in the order of actions (as the key config menu names them).
    /// </summary>
    private static readonly string[] actionNames = {
        "keyconfig_attack", "keyconfig_jump", "keyconfig_previous_item", "keyconfig_next_item",
        "keyconfig_use_item", "keyconfig_dodge", "keyconfig_interact", "keyconfig_summon",
        "keyconfig_up", "keyconfig_down", "keyconfig_left", "keyconfig_right",
        "ui_confirm", "ui_cancel", "menu_map"
    };

    protected override void Awake()
    {
        base.Awake();
        if (menuSelectStates == null)
            menuSelectStates = new MenuSelectStateTSI[0];
    }

    protected override void OnSetActive()
    {
        UpdateBindings();
    }

    protected override void InputUpdate()
    {
        if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true) || Controller.isButtonPressedUpdate(Controller.Keys.Confirm, true))
        {
            OpenMenu(4, true);
            pauseScreen.PlaySFX(2);
        }
    }

    void UpdateBindings()
    {
        for (int i = 0; i < bindingTexts.Length; i++)
        {
            if (bindingTexts[i] == null)
                continue;
            if (i < actions.Length)
            {
                int k = (int)actions[i];
                bindingTexts[i].text = MainScr.GetString(actionNames[i]) + ": " + Controller.keyboardMapping[k] + " / " + Controller.gamepadMapping[k];
            }
            else
            {
                bindingTexts[i].text = string.Empty;
            }
        }
    }
}
