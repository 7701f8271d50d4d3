/*
 * Passive item, mesh index 7, that doubles the killed enemy's money value in place on each kill.
 */
using UnityEngine;

public class ItemMoreMunny : ItemDefinition
{
    public ItemMoreMunny()
    {
        name = "More Munny";
        description = "Get 2 times more money on kill";
        itemType = ItemType.Passive;
        meshIndex = 7;
    }

    public override void OnKill(CommonEnemy e)
    {
        e.money *= 2f;
    }
}
