/// <summary>
/// Preset paths of a MovingPlatform; None leaves its speed as set in the inspector.
/// </summary>
public enum ScriptedMovements
{
    None,
    Up,
    Down,
    Left,
    Right,
    HorizontalOscillation,
    VerticalOscillation,
    Circle
}
