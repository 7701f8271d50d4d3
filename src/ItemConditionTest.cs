/*
 * Passive item with a HealthBelow condition of 0.5 that only writes a message to the Unity console
 * when the condition activates and when it deactivates.
 */
using UnityEngine;

public class ItemConditionTest : ItemDefinition
{
    public ItemConditionTest()
    {
        name = "Condition Test";
        description = "Prints debug message on condition activation and deactivation (actvated at 50% HP).";
        itemType = ItemType.Passive;
        conditions.Add(ItemCondition.HealthBelow, 0.5f);
    }

    public override void OnConditionActivate()
    {
        Debug.Log("Item Condition ACTIVATED");
    }
    public override void OnConditionDeactivate()
    {
        Debug.Log("Item Condition DEACTIVATED");
    }
}
