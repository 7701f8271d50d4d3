/*
 * Defines a stackable healing item that restores a percentage of the player's maximum HP. It
 * spawns an effect, rumbles the controller and shows the healed amount above the player. Equipped
 * items change the percentage before the heal is applied.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemBellFlower : ItemDefinition
{
    /// <summary>
    /// Percentage of maximum HP restored; 40 means 40 percent.
    /// </summary>
    private float healAmount = 40;

    public ItemBellFlower(string n, string d, Sprite g, Sprite a)
        : base(n, d, g, a, -1)
    {
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 5;
        this.meshIndex = 0;
        this.itemType = ItemType.Active;

        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        GameObject FX = UnityEngine.Object.Instantiate(player.itemPrefabs[0]) as GameObject;
        FX.transform.position = player.transform.position;

        // Rounded up, so a max HP of 100 gives 40.
        float hp = Mathf.Ceil(Platformer3D.player_maxhp * healAmount / 100);

        if (GameData.inventory.IsEquipped("driedbellflower"))
        {
            // Integer Random.Range excludes its upper bound, so this yields 1 to 3 and poison
            // strikes one use in three.
            int rand = UnityEngine.Random.Range(1, 4);

            if (rand == 1)
            {
                Platformer3D.ApplyStatusEffect(StatusEffectType.POISON, 7);
            }

            hp = Mathf.Ceil(Platformer3D.player_maxhp * (healAmount + 5) / 100);
        }


        // Checked after the other equip bonus, so with both equipped this 44 percent value
        // replaces the 45 percent one, while the poison roll has already happened.
        if (GameData.inventory.IsEquipped("purehealplus"))
        {
            hp = Mathf.Ceil(Platformer3D.player_maxhp * (healAmount+4) / 100);
        }
        

        Platformer3D.Heal(hp);

        Controller.setRumble(0.5f, 0.5f, 0.15f, 0);

        Vector3 offset = new Vector3(0, 1.5f, 0);
        MainScr.GameHUDObj.GetComponent<HUDMain>().CreatePlayerHealFX(hp.ToString(), player.gameObject, player.transform.position + offset);
    }
}
