/*
 * Holds fifteen action bindings, each pairing a gamepad button with a keyboard key, and moves them
 * between defaults, saved data and the live Controller tables. LoadDefaults, LoadSettings or
 * ReadSaveData fill keyProps. ApplySettings then copies every entry into Controller.gamepadMapping
 * and Controller.keyboardMapping and refreshes on-screen button icons. The Create methods flatten
 * the bindings into int arrays for saving. Every method relies on the same fixed slot order,
 * MeleeAttack at 0 through Map at 14, so position n in a saved array always refers to the action
 * in slot n.
 */
using UnityEngine;

namespace Fungus
{
    public class GameInputConfigData
    {

        /// <summary>
        /// The slot order is shared by every method below, and the size must stay at 15 to match
        /// the size written out in both Create methods.
        /// </summary>
        public KeyConfigController.KeyProp[] keyProps = new KeyConfigController.KeyProp[15];

        public GameInputConfigData()
        {

        }

        public void LoadSettings()
        {
            keyProps[0].Load(Controller.Keys.MeleeAttack);
            keyProps[1].Load(Controller.Keys.Jump);
            keyProps[2].Load(Controller.Keys.SwitchItemL);
            keyProps[3].Load(Controller.Keys.SwitchItemR);
            keyProps[4].Load(Controller.Keys.UseItem);
            keyProps[5].Load(Controller.Keys.Dodge);
            keyProps[6].Load(Controller.Keys.Interact);
            keyProps[7].Load(Controller.Keys.Summon);
            keyProps[8].Load(Controller.Keys.Up);
            keyProps[9].Load(Controller.Keys.Down);
            keyProps[10].Load(Controller.Keys.Left);
            keyProps[11].Load(Controller.Keys.Right);
            keyProps[12].Load(Controller.Keys.Confirm);
            keyProps[13].Load(Controller.Keys.Cancel);
            keyProps[14].Load(Controller.Keys.Map);
        }

        public void ApplySettings()
        {
            // The Controller tables are indexed by the action enum's integer value, not by slot,
            // so slot order does not need to match enum order.
            for (int i = 0; i < keyProps.Length; i++)
            {
                Controller.gamepadMapping[(int)keyProps[i].key] = keyProps[i].button;
                Controller.keyboardMapping[(int)keyProps[i].key] = keyProps[i].keyCode;
            }

            // Icons are refreshed only after both tables are written, so the prompts show the new
            // bindings.
            MainScr.GameHUDObj.GetComponentInChildren<InputBoxPrompt>().UpdateButtonIcon();
            MainScr.GameHUDObj.GetComponentInChildren<TutorialMessage>().UpdateButtonIcon();
            EventManager.TriggerEvent("UpdateInputs");
        }

        public void LoadDefaults(int resetType = 0)
        {
            // Several actions share a default: Jump and Confirm use A, MeleeAttack and Cancel use
            // S, and Interact and Up both use DPadUp and UpArrow. resetType is passed unchanged to
            // each Set call.
            keyProps[0].Set(Controller.Keys.MeleeAttack, Controller.GamePadButtons.X, KeyCode.S, resetType);
            keyProps[1].Set(Controller.Keys.Jump, Controller.GamePadButtons.A, KeyCode.A, resetType);
            keyProps[2].Set(Controller.Keys.SwitchItemL, Controller.GamePadButtons.LeftTrigger, KeyCode.E, resetType);
            keyProps[3].Set(Controller.Keys.SwitchItemR, Controller.GamePadButtons.RightTrigger, KeyCode.R, resetType);
            keyProps[4].Set(Controller.Keys.UseItem, Controller.GamePadButtons.Y, KeyCode.D, resetType);
            keyProps[5].Set(Controller.Keys.Dodge, Controller.GamePadButtons.B, KeyCode.Q, resetType);
            keyProps[6].Set(Controller.Keys.Interact, Controller.GamePadButtons.DPadUp, KeyCode.UpArrow, resetType);
            keyProps[7].Set(Controller.Keys.Summon, Controller.GamePadButtons.RightShoulder, KeyCode.W, resetType);
            keyProps[8].Set(Controller.Keys.Up, Controller.GamePadButtons.DPadUp, KeyCode.UpArrow, resetType);
            keyProps[9].Set(Controller.Keys.Down, Controller.GamePadButtons.DPadDown, KeyCode.DownArrow, resetType);
            keyProps[10].Set(Controller.Keys.Left, Controller.GamePadButtons.DPadLeft, KeyCode.LeftArrow, resetType);
            keyProps[11].Set(Controller.Keys.Right, Controller.GamePadButtons.DPadRight, KeyCode.RightArrow, resetType);
            keyProps[12].Set(Controller.Keys.Confirm, Controller.GamePadButtons.A, KeyCode.A, resetType);
            keyProps[13].Set(Controller.Keys.Cancel, Controller.GamePadButtons.B, KeyCode.S, resetType);
            keyProps[14].Set(Controller.Keys.Map, Controller.GamePadButtons.LeftShoulder, KeyCode.Tab, resetType);

            // Only keyProps changes here; the Controller tables keep the old bindings until
            // ApplySettings runs.
            EventManager.TriggerEvent("UpdateInputs");
        }

        public int[] CreateButtonInputData()
        {
            // The output index equals the slot index, which lets ReadSaveData restore each binding
            // by position.
            int size = 15;
            int[] data = new int[size];

            for (int i = 0; i < size; i++)
            {
                data[i] = (int)keyProps[i].button;
            }

            return data;
        }

        public int[] CreateKeyInputData()
        {
            int size = 15;
            int[] data = new int[size];

            for (int i = 0; i < size; i++)
            {
                data[i] = (int)keyProps[i].keyCode;
            }

            return data;
        }

        public void ReadSaveData(SaveLoad.IntsCollection data)
        {
            try
            {
                // A buttons array no longer than keyProps fills only the leading slots. For
                // example, 12 values set slots 0 to 11 and leave 12 to 14 as they were; a longer
                // array is skipped entirely.
                int[] buttons = data.buttons;
                if (buttons.Length <= keyProps.Length)
                {
                    Debug.Log("Loading GamePad bindings...");
                    for (int i = 0; i < buttons.Length; i++)
                    {
                        keyProps[i].button = (Controller.GamePadButtons)buttons[i];
                    }
                }

                int[] keys = data.keys;
                // Keyboard bindings load only when the count matches exactly; any other length
                // leaves every key binding as it was, with no error.
                if (keys.Length == keyProps.Length)
                {
                    Debug.Log("Loading Keyboard bindings...");
                    for (int i = 0; i < keys.Length; i++)
                    {
                        keyProps[i].keyCode = (KeyCode)keys[i];
                    }
                }

                // Applies whatever mix of loaded and earlier bindings results, even when one or
                // both arrays were skipped.
                ApplySettings();
            }
            catch (System.Exception ex)
            {
                Debug.LogErrorFormat("ERROR: {0}. Error occurred when attempting to load config data. This is perfectly normal if the key config presets have changed. Default key bindings have been applied. Please make sure to save your key config settings.", ex.Message);
                // Any exception while reading or applying resets all fifteen slots to their
                // defaults before applying them.
                LoadDefaults();
                ApplySettings();
            }
        }
    }
}
