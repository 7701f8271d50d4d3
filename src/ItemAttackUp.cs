/*
 * Passive item with an IncreaseDamage attribute of 0.25, gated by a HealthBelow condition of 0.25,
 * with reactivate set. When the condition turns on, it enables the player's gc4 with a very large
 * resetTimer; when the condition turns off, it disables gc4.
 */
using UnityEngine;

/// <summary>
/// Attack up item
/// </summary>
public class ItemAttackUp : ItemDefinition
{
    public ItemAttackUp()
    {
        name = "Attack Up";
        description = "Increases attack damage by 25% when HP is below 10%";
        itemType = ItemType.Passive;
        attributes.Add(ItemAttribute.IncreaseDamage, 0.25f);
        conditions.Add(ItemCondition.HealthBelow, 0.25f);
        reactivate = true;
    }

    public override void OnConditionActivate()
    {
        var myScr = MainScr.PlayerObj.GetComponent<Platformer3D>();
        myScr.gc4.active = true;
        myScr.gc4.resetTimer = 100000000f;
    }

    public override void OnConditionDeactivate()
    {
        var myScr = MainScr.PlayerObj.GetComponent<Platformer3D>();
        myScr.gc4.active = false;
    }
}
