/*
 * Drives the equipment page of the pause menu. Each unscaled frame it fades its CanvasGroup toward
 * the active state. While active, it reads controller input in one of two modes: mode 0 moves over
 * equip slots, and mode 1 moves over a list whose row 0 unequips and whose later rows map to
 * inventory slots offset by one. Confirm in mode 1 calls Equip or Unequip, which change
 * GameData.inventory and refresh the item HUD, then the page lists are redrawn. SetActive resets
 * every index and the page before input is read, and held up or down repeats through one shared
 * signed timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryController : TimeScaleIndependentUpdate
{
    private PauseScreen pauseScreen;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// When false, Update only fades the canvas out and reads no input.
    /// </summary>
    public bool active = false;

    public InventoryPage inventoryMenu;
    public MenuButtonPrompt menuButtonPrompt;

    public AudioClip[] audioClip;
    private AudioSource audioSource;

    /// <summary>
    /// Update handles only 0 and 1; any other value makes it ignore navigation and confirm input.
    /// </summary>
    public int equipMenu;       // 0:item, 1: list
    /// <summary>
    /// List row in mode 1: row 0 is the unequip entry, and row n equips inventory slot n - 1 when
    /// confirmed.
    /// </summary>
    public int select;
    /// <summary>
    /// Only reset in SetActive; nothing else here reads it.
    /// </summary>
    public int scrollPos;
    /// <summary>
    /// Equip slot highlighted in mode 0, wrapped into 0..EquipSlots-1; it is kept while mode 1 is
    /// open so Equip and Unequip know which slot to change.
    /// </summary>
    private int equipPos;

    /// <summary>
    /// Signed hold timer in unscaled seconds: positive while down is held, negative while up is
    /// held; once its size reaches hold_delay, a step fires on that frame.
    /// </summary>
    private float select_hold = 0f;
    private float hold_delay = 0.4f;
    /// <summary>
    /// After a repeat the timer drops back to this value, so later repeats come every 0.05 s of
    /// held time (0.4 - 0.35) instead of waiting the full 0.4 s again.
    /// </summary>
    private float hold_reset = 0.35f;

    void Start()
    {
        pauseScreen = GetComponentInParent<PauseScreen>();

        canvasGroup = GetComponent<CanvasGroup>();
        // Starts hidden; Update fades it in once SetActive(true) is called.
        canvasGroup.alpha = 0f;

        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Turning on resets mode, indices and button prompts so the page always opens on the first
    /// equip slot; turning off only clears the flag and leaves the fade-out to Update.
    /// </summary>
    public void SetActive(bool a)
    {
        active = a;

        if (active)
        {
            inventoryMenu.ResetAlpha();
            inventoryMenu.SetCursorAnimated(true);

            select = 0;
            scrollPos = 0;
            equipPos = 0;

            equipMenu = 0;

            UpdatePage();

            menuButtonPrompt.ResetToDefault();
        }
    }

    protected override void Update()
    {
        base.Update();

        // Moves 0.2 per 1/60 s, so a full fade takes about 5 frames at 60 fps (1 / 0.2); it runs
        // before the active check so closing still fades out.
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, active ? 1 : 0, 0.2f * deltaTime * 60f);
        if (!active) return;

        if (equipMenu == 0)
        {
            int itemCount = inventoryMenu.EquipSlots;

            // A fresh press wraps from the last slot to 0, but the hold repeat only fires below
            // the last slot, so holding stops at the end. With 3 slots, equipPos 2 plus a press
            // gives 3, which wraps to 0.
            if (Controller.isButtonPressedUpdate(Controller.Keys.Down) ||
                Controller.isButtonPressedUpdate(Controller.Keys.LDown) ||
                (select_hold >= hold_delay && equipPos < itemCount - 1))
            {
                equipPos++;
                if (equipPos < 0)
                    equipPos = itemCount - 1;
                else if (equipPos > itemCount - 1)
                    equipPos = 0;

                PlayOneShot(audioClip[3]);
                inventoryMenu.SetSelect(0, equipPos);
                inventoryMenu.UpdateItemDescription(0, equipPos);
            }
            //UP
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Up) ||
                Controller.isButtonPressedUpdate(Controller.Keys.LUp) ||
                (select_hold <= -hold_delay && equipPos > 0))
            {
                // From slot 0 a fresh press wraps to the last slot, while the hold repeat stops at
                // 0.
                equipPos--;
                if (equipPos < 0)
                    equipPos = itemCount - 1;
                else if (equipPos > itemCount - 1)
                    equipPos = 0;

                PlayOneShot(audioClip[3]);
                inventoryMenu.SetSelect(0, equipPos);
                inventoryMenu.UpdateItemDescription(0, equipPos);
            }

            // CONFIRM
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm))
            {
                // Enters list mode with equipPos kept, and shows the list cursor at the current
                // select (0 after SetActive or a completed equip).
                equipMenu = 1;
                inventoryMenu.SetCursorAnimated(false);

                PlayOneShot(audioClip[3]);
                inventoryMenu.SetSelect(1, select);
                inventoryMenu.UpdateItemDescription(1, select);

                // Hides prompts 3 to 5 and relabels 6 and 7 while the list is open; ResetToDefault
                // restores them when leaving it.
                menuButtonPrompt.SetVisible(3, false);
                menuButtonPrompt.SetVisible(4, false);
                menuButtonPrompt.SetVisible(5, false);
                menuButtonPrompt.SetString(6, "inventory_swapequip");
                menuButtonPrompt.SetString(7, "title_cancel");
            }

            // CANCEL
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
            {
                // Cancel in mode 0 hands control back to the pause screen by opening its menu 0
                // and playing its sound 2.
                pauseScreen.OpenMenu(0, false, 0);
                pauseScreen.PlaySFX(2);
            }

            // LEFT OR RIGHT SWICH EQUIP TYPE
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Left) ||
                     Controller.isButtonPressedUpdate(Controller.Keys.LLeft) ||
                     Controller.isButtonPressedUpdate(Controller.Keys.Right) ||
                     Controller.isButtonPressedUpdate(Controller.Keys.LRight))
            {
                // Left or right switches the page's equip type through SwitchMenuType; indices go
                // back to 0 so the cursor starts on the first entry of the new type.
                PlayOneShot(audioClip[3]);

                equipMenu = 0;
                equipPos = 0;
                select = 0;

                inventoryMenu.SwitchMenuType();
            }
        }

        else if (equipMenu == 1)
        {
            // Here the wrap range is the page's ItemCount rather than the equip slot count.
            int itemCount = inventoryMenu.ItemCount;

            if (Controller.isButtonPressedUpdate(Controller.Keys.Down) ||
                Controller.isButtonPressedUpdate(Controller.Keys.LDown) ||
                (select_hold >= hold_delay && select < itemCount - 1))
            {
                select++;
                if (select < 0)
                    select = itemCount - 1;
                else if (select > itemCount - 1)
                    select = 0;

                PlayOneShot(audioClip[3]);
                inventoryMenu.SetSelect(1, select);
                inventoryMenu.UpdateItemDescription(1, select);
            }
            //UP
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Up) ||
                Controller.isButtonPressedUpdate(Controller.Keys.LUp) ||
                (select_hold <= -hold_delay && select > 0))
            {
                select--;
                if (select < 0)
                    select = itemCount - 1;
                else if (select > itemCount - 1)
                    select = 0;

                PlayOneShot(audioClip[3]);
                inventoryMenu.SetSelect(1, select);
                inventoryMenu.UpdateItemDescription(1, select);
            }

            // CONFIRM
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm))
            {
                // Row 0 unequips the highlighted slot; row n equips inventory entry n - 1 into it.
                // For example, select 3 on equipPos 1 equips inventory entry 2 into slot 1.
                bool didStuff = false;
                if (select == 0)
                {
                    didStuff = Unequip(inventoryMenu.menuType, equipPos);
                }
                else
                {
                    didStuff = Equip(inventoryMenu.menuType, select - 1, equipPos);
                }

                // On success it returns to mode 0 and rebuilds the list and equipment text before
                // reselecting, so the cursor lands on refreshed entries. On failure (empty slot or
                // empty inventory entry) it stays in the list and plays clip 0.
                if (didStuff)
                {
                    equipMenu = 0;
                    select = 0;

                    inventoryMenu.UpdateItemList();
                    inventoryMenu.UpdateEquipmentText();

                    PlayOneShot(audioClip[1]);
                    inventoryMenu.SetSelect(1, -1, true);
                    inventoryMenu.SetSelect(0, equipPos);
                    inventoryMenu.UpdateItemDescription(0, equipPos);

                    inventoryMenu.SetCursorAnimated(true);

                    menuButtonPrompt.ResetToDefault();
                }
                else
                {
                    PlayOneShot(audioClip[0]);
                }
            }

            // CANCEL
            else if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel))
            {
                // Leaves list mode without changing equipment; select is kept, so reopening the
                // list returns to the same row.
                equipMenu = 0;

                PlayOneShot(audioClip[3]);
                inventoryMenu.SetSelect(1, -1);
                inventoryMenu.SetSelect(0, equipPos);
                inventoryMenu.UpdateItemDescription(0, equipPos);

                inventoryMenu.SetCursorAnimated(true);

                menuButtonPrompt.ResetToDefault();
            }
        }

        // you're not holding an up or down button, reset select hold counter
        if (!Controller.isButtonDownUpdate(Controller.Keys.Down) &&
            !Controller.isButtonDownUpdate(Controller.Keys.Up) &&
            !Controller.isButtonDownUpdate(Controller.Keys.LUp) &&
            !Controller.isButtonDownUpdate(Controller.Keys.LDown))
            select_hold = 0f;

        // increment or decrement counter
        else
        {
            // Down pushes the timer positive. It restarts from 0 if up had made it negative, grows
            // by deltaTime, and after reaching hold_delay snaps back to hold_reset.
            if (Controller.isButtonDownUpdate(Controller.Keys.Down) || Controller.isButtonDownUpdate(Controller.Keys.LDown))
            {
                if (select_hold >= hold_delay) select_hold = hold_reset;
                else if (select_hold < 0f) select_hold = 0f;
                else select_hold += deltaTime;
            }
            // Up mirrors this on the negative side, so a change of direction restarts the count
            // from 0.
            if (Controller.isButtonDownUpdate(Controller.Keys.Up) || Controller.isButtonDownUpdate(Controller.Keys.LUp))
            {
                if (select_hold <= -hold_delay) select_hold = -hold_reset;
                else if (select_hold > 0f) select_hold = 0f;
                else select_hold -= deltaTime;
            }
        }
    }

    /// <summary>
    /// Shows the page with the equip cursor on equipPos; it is called only from SetActive, after
    /// the indices are zeroed.
    /// </summary>
    private void UpdatePage()
    {
        inventoryMenu.SetActive(true);
        inventoryMenu.SetSelect(0, equipPos);
        inventoryMenu.UpdateItemDescription(0, equipPos);
        select = 0;

    }

    /// <summary>
    /// Returns true only when the slot of the given type holds an item; any other type returns
    /// false. The item HUD is refreshed either way.
    /// </summary>
    private bool Unequip(ItemType item_type, int equip_slot)
    {
        bool success = false;
        Item item = null;
        if (item_type == ItemType.Active)
        {
            item = GameData.inventory.GetActiveEquip(equip_slot);

            if (item != null)
            {
                GameData.inventory.UnequipActive(equip_slot, false);
                success = true;
            }
        }
        else if (item_type == ItemType.Passive)
        {
            item = GameData.inventory.GetPassiveEquip(equip_slot);

            if (item != null)
            {
                GameData.inventory.UnequipPassive(equip_slot);
                success = true;
            }
        }

        MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
        return success;
    }

    /// <summary>
    /// Takes inventory entry inv_slot of the given type, unequips whatever occupies equip_slot,
    /// equips the new item there and removes it from the inventory list. It returns false and
    /// changes nothing when the entry is null, and it refreshes the HUD in both cases.
    /// </summary>
    private bool Equip(ItemType item_type, int inv_slot, int equip_slot)
    {
        bool success = false;
        Item item = null;
        if (item_type == ItemType.Active)
        {
            Item new_item = GameData.inventory.GetActiveItem(inv_slot);
            if (new_item != null)
            {
                item = GameData.inventory.GetActiveEquip(equip_slot);

                if (item != null)
                {
                    GameData.inventory.UnequipActive(equip_slot, false);
                }

                GameData.inventory.EquipActive(new_item, equip_slot);
                GameData.inventory.Remove(new_item);
                success = true;
            }
        }
        else if (item_type == ItemType.Passive)
        {
            Item new_item = GameData.inventory.GetPassiveItem(inv_slot);
            if (new_item != null)
            {
                item = GameData.inventory.GetPassiveEquip(equip_slot);

                if (item != null)
                {
                    GameData.inventory.UnequipPassive(equip_slot);
                }

                GameData.inventory.EquipPassive(new_item, equip_slot);
                GameData.inventory.Remove(new_item);
                success = true;
            }
        }

        MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
        return success;
    }

    private void PlayOneShot(AudioClip clip)
    {
        // Volume is the product of the sfx and master volumes, read each time a sound plays.
        audioSource.PlayOneShot(clip, MainScr.sfxVolume * MainScr.masterVolume);
    }
}
