/*
 * Passive item with a Timer attribute of 4; OnAct rumbles the controller and plays general sound
 * effect 3 through the player's AudioSource as SFX.
 */
using UnityEngine;

/// <summary>
/// plays something on act
/// </summary>
public class ItemAnnoyingBell : ItemDefinition
{
    AudioClip audio;

    public ItemAnnoyingBell()
    {
        name = "Annoying Bell";
        description = "Plays a bell ringing sound every 4 seconds. That's literally all this item does.";
        itemType = ItemType.Passive;
        attributes.Add(ItemAttribute.Timer, 4f);
        // The clip is fetched at construction, so MainScr's main object must exist when this item
        // is created.
        audio = MainScr.MainObj.GetComponent<MainScr>().generalSFX[3];
    }

    public override void OnAct()
    {
        Controller.setRumble(0.5f, 0.5f, 0.1f, 2);
        MainScr.audioHandler.PlayOneShot(MainScr.PlayerObj.GetComponent<AudioSource>(), audio, AudioHandler.AudioType.SFX, false, true);
    }
}
