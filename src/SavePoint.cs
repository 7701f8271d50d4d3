using UnityEngine;

/// <summary>
/// Save spot: interacting restores HP and SP, clears status effects and writes the current slot
/// (SaveLoad refills the items and raises the save notice). Holding the button saves only once.
/// </summary>
public class SavePoint : BaseNPC
{
    [Header("-Save Point-")]
    public AudioClip saveSfx;
    private bool held;

    protected override void FixedUpdate()
    {
        if (!Controller.isButtonDown(Controller.Keys.Interact))
            held = false;
        base.FixedUpdate();
    }

    public override void OnTalk()
    {
        if (held)
            return;
        held = true;
        Platformer3D.player_hp = Platformer3D.player_maxhp;
        Platformer3D.player_hp2 = Platformer3D.player_maxhp;
        Platformer3D.player_sp = Platformer3D.player_maxsp;
        Platformer3D.player_sp2 = Platformer3D.player_maxsp;
        Platformer3D.ClearStatusEffects();
        SaveLoad.SaveData(MainScr.saveSlot);
        MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();
        if (source && saveSfx)
            MainScr.audioHandler.PlayOneShot(source, saveSfx, AudioHandler.AudioType.SFX);
    }
}
