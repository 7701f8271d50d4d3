/// <summary>
/// Values of the "animID" integer parameter of enemy animators.
/// </summary>
public enum AnimationID
{
    Idle,
    Walk,
    Attack,
    Attack2
}
