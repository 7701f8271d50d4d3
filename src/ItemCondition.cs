/// <summary>
/// When a conditional item comes on; the value of HealthBelow is a fraction of the max HP.
/// </summary>
public enum ItemCondition
{
    HealthBelow
}
