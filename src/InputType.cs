/// <summary>
/// The device the prompts show: Keyboard is 0 (TutorialMessage tests inputType == 0). Shared marks a
/// button prompt shown for both devices.
/// </summary>
public enum InputType
{
    Keyboard,
    Gamepad,
    Shared
}
