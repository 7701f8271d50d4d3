/*
 * Passive item that multiplies the killed enemy's money value by 4 in place on each kill.
 */
using UnityEngine;

public class ItemMoreMunny2 : ItemDefinition
{
    public ItemMoreMunny2()
    {
        name = "More Munny 2";
        description = "Get 4 times more money on kill";
        itemType = ItemType.Passive;
    }

    public override void OnKill(CommonEnemy e)
    {
        e.money *= 4f;
    }
}
