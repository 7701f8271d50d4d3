/*
 * Passive item with a Timer attribute of 1. OnAct scans every Secret in the scene. For the first
 * one that is not yet found and lies within 25 units of the player, it rumbles and plays general
 * sound effect 3, then returns, so several nearby secrets still give one signal.
 */
using UnityEngine;

/// <summary>
/// plays something on act
/// </summary>
public class ItemBeacon : ItemDefinition
{
    AudioClip audio;
    float distance = 25f;

    public ItemBeacon()
    {
        name = "Beacon";
        description = "makes annoy bell sound BUUUUT ONLY IF YOU're near a SECRET OBJECT";
        itemType = ItemType.Passive;
        attributes.Add(ItemAttribute.Timer, 1f);
        audio = MainScr.MainObj.GetComponent<MainScr>().generalSFX[3];
    }

    public override void OnAct()
    {
        var objs = GameObject.FindObjectsOfType<Secret>();
        foreach (var e in objs)
        {
            // Distance is measured in 3D, so height difference counts toward the 25 units.
            if (e.Found == false && Vector3.Distance(e.transform.position,MainScr.PlayerObj.transform.position) <= distance)
            {
                Controller.setRumble(0.5f, 0.5f, 0.1f, 2);
                MainScr.audioHandler.PlayOneShot(MainScr.PlayerObj.GetComponent<AudioSource>(), audio, AudioHandler.AudioType.SFX, false, true);
                return;
            }
        }
    }
}
