/// <summary>
/// Dialogue voice blips; each indexes MainScr's voice clips.
/// </summary>
public enum Voice
{
    System,
    Boy1,
    Girl1,
    Girl2,
    Girl3
}
