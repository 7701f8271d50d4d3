/*
 * Defines a stackable item, up to two, that spawns item effect 1 two units above the player at a
 * fixed depth. Any healing or other result comes from that effect, not from this code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemIvoryBellflower : ItemDefinition
{
    public ItemIvoryBellflower(string n, string d, Sprite g, Sprite a)
        : base(n, d, g, a, -1)
    {
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 2;
        this.meshIndex = 2;
        this.itemType = ItemType.Active;

        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        GameObject FX = UnityEngine.Object.Instantiate(player.itemPrefabs[1]) as GameObject;
        // z is forced to -113 instead of the player's z, so the effect's depth does not follow the
        // player.
        FX.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 2, -113);
    }
}
