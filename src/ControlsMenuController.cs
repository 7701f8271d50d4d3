/// <summary>
/// Controls page of the pause menu: PauseScreen shows and hides it with the other pages.
/// </summary>
public class ControlsMenuController : GenericMenuController
{
}
