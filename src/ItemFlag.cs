/// <summary>
/// Switches an item definition turns on; PlayCastAnimOnUse makes the player play the cast
/// animation when the item is used.
/// </summary>
public enum ItemFlag
{
    PlayCastAnimOnUse
}
