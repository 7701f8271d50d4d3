/*
 * Defines a stackable shield item, up to two, that plays the player's shield effect, marks its
 * shield manager active, plays sound 27 and sets NegateDamage on the player. Unlike the attack
 * items, it does not check canAct.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemParusheeDrop : ItemDefinition
{
    public ItemParusheeDrop()
    {
        this.name = "parushee";
        this.description = "";
        this.itemType = ItemType.Active;
        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 2;

    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        player.shieldFX1.Play();
        player.shieldFX1.GetComponent<ParusheeShieldManager>().active = true;
        player.PlaySFX(27);

        player.NegateDamage = true;
    }
}
