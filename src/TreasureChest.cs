using UnityEngine;

/// <summary>
/// A chest opened by interacting with it: gives the item TreasureID once, shows the notification
/// and plays the Animator's "Open" state. OpenFlag remembers it, so an opened chest loads open.
/// </summary>
public class TreasureChest : BaseNPC
{
    [Header("-Treasure Chest-")]
    public string TreasureID;
    public int OpenFlag;
    public string NotificationString;
    public Sprite NotificationIcon;
    private bool opened;

    public override void OnStart()
    {
        if (GameData.current.MomoEvent[OpenFlag] == 1)
            Open(false);
    }

    public override void OnTalk()
    {
        if (opened)
            return;
        if (!string.IsNullOrEmpty(TreasureID))
        {
            GameData.inventory.Add(GameData.itemDatabase.GetItem(TreasureID), false, 1);
            MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();
        }
        GameData.SetFlag(OpenFlag, 1);
        ItemNotifications.SetNotification(MainScr.GetString(NotificationString), NotificationIcon);
        Controller.setRumble(0.5f, 0.5f, 0.1f, 0);
        Open(true);
    }

    /// <summary>
    /// Disabling the component stops the prompt and further talks.
    /// </summary>
    void Open(bool animate)
    {
        opened = true;
        PlayerInRange = false;
        InputBoxPrompt.mode = 0;
        if (anim)
            anim.Play("Open", -1, animate ? 0f : 1f);
        enabled = false;
    }
}
