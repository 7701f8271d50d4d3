/*
 * Passive item with a name and description and no attributes or behaviour.
 */
using UnityEngine;

public class ItemFatalSurvive : ItemDefinition
{
    public ItemFatalSurvive()
    {
        name = "Fatal Survive";
        description = "chance to survive on death hits";
        itemType = ItemType.Passive;
    }
}
