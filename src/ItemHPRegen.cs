/*
 * Passive item with a Timer attribute of 10. OnAct heals only when HP is below max, by 2% of max
 * HP rounded up, and shows the amount as heal text 1.5 units above the player.
 */
using UnityEngine;

public class ItemHPRegen : ItemDefinition
{
    public ItemHPRegen()
    {
        name = "HP Regen";
        description = "Also known as the Cowadoody Effect.";
        itemType = ItemType.Passive;
        meshIndex = 3;
        attributes.Add(ItemAttribute.Timer, 10f);
    }

    public override void OnAct()
    {
        var player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        if (Platformer3D.player_maxhp != Platformer3D.player_hp)
        {
            // For example, max HP 130 gives 130 * 2 / 100 = 2.6, rounded up to 3.
            float num = Mathf.Ceil(Platformer3D.player_maxhp * 2f / 100f);
            Platformer3D.Heal(num);
            Vector3 position = new Vector3(0f, 1.5f, 0f);
            MainScr.GameHUDObj.GetComponent<HUDMain>().CreatePlayerHealFX(num.ToString(), player.gameObject, player.transform.position + position);
        }
    }
}
