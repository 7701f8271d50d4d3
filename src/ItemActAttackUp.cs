/*
 * Passive item with no behaviour of its own; it only carries an ActAttack attribute of 0.5.
 */
using UnityEngine;

public class ItemActAttackUp : ItemDefinition
{
    public ItemActAttackUp()
    {
        name = "Attack Window Up";
        description = "Decreases the attack act window timer by 50%.";
        itemType = ItemType.Passive;
        attributes.Add(ItemAttribute.ActAttack, 0.5f);
    }
}
