/*
 * Shows the player's key items in a scrolling pause-menu list and lets the player equip swords
 * from it. ReloadMenuItems builds one row per item. When equippable swords come first and a
 * non-equippable item follows at index 2 or later, it inserts a blank divider row, so every row
 * after the divider sits one index ahead of its item. InputUpdate, AfterSetSelect and
 * UpdateStrings each map the cursor back to an item index before using it. BeforeSetActive
 * rebuilds the list, and then OnSetActive refreshes the detail panel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class KeyItemsController : GenericMenuController
{
    public TMP_Text itemTitle, itemDescription;
    public Image itemIcon;
    public MenuButtonPrompt menuButtonPrompt;

    /// <summary>
    /// Items in menu order. It starts empty so that input and UpdateStrings find nothing before the
    /// first reload.
    /// </summary>
    Item[] keyItems;
    Platformer3D platformer3D;

    public MenuLineGenerator menuLineGenerator;
    public GameObject keyItemPrefab;
    /// <summary>
    /// Row objects parallel to keyItems, index by index; Clear destroys them.
    /// </summary>
    List<GameObject> prefabs;

    public RectTransform dividerRT;
    Image dividerImage;

    /// <summary>
    /// Item index of the first non-equippable item that follows an equippable sword, or -1. Because
    /// earlier rows match items one to one, it is also the divider's menu row.
    /// </summary>
    int dividerIndex = -1;
    /// <summary>
    /// With fewer equippable items than this before the first non-equippable one, dividerIndex is
    /// still recorded, but no divider row is added and selection ignores it.
    /// </summary>
    int minDividerIndex = 2;

    void Start()
    {
        // Rows visible before scrolling; ReloadMenuItems also draws at least scrollLim + 1
        // background lines.
        scrollLim = 7;

        prefabs = new List<GameObject>();

        keyItems = new Item[0];

        platformer3D = MainScr.PlayerObj.GetComponent<Platformer3D>();

        dividerImage = dividerRT.GetComponent<Image>();
        dividerImage.enabled = false;
    }

    protected override void InputUpdate()
    {
        if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel))
        {
            OpenMenu(0);
            pauseScreen.PlaySFX(2);
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm))
        {
            // Past the divider, a row belongs to the item one index lower. Example: with
            // dividerIndex 3, select 4 is item 3.
            int itemTemp = select;
            if (dividerIndex >= minDividerIndex && select >= dividerIndex)
            {
                itemTemp = itemTemp - 1;
            }

            if (itemTemp >= 0 && itemTemp < keyItems.Length)
            {
                Item item = keyItems[itemTemp];
                if (item != null)
                {
                    if (item.CanEquip && item.SpecialID > -1)
                    {
                        // While charge_step is above zero, the sword swap is refused with sound 3,
                        // though the HUD refresh below still runs.
                        if (platformer3D.charge_step > 0)
                        {
                            pauseScreen.PlaySFX(3);
                        }
                        else
                        {
                            // Relabels the rows so the equipped tag moves to the new sword, and
                            // hides the equip prompt for it.
                            platformer3D.SwordID = item.SpecialID;
                            UpdateStrings();
                            UpdateItemStrings();

                            pauseScreen.PlaySFX(1);
                        }

                        MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(2);
                    }
                }
            }
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Down, false) || Controller.isButtonPressedUpdate(Controller.Keys.LDown, false) || (selectHold >= holdDelay && select < dr - 1))
        {
            // Down wraps from the last row to row 0, and landing on the divider skips one more
            // row. Example: with dr 6 and dividerIndex 3, select 2 goes to 3 and then 4. Held
            // input repeats only until the last row, without wrapping.
            select += 1;
            if (select > dr - 1) select = 0;

            if (dividerIndex >= minDividerIndex && select == dividerIndex)
            {
                select += 1;
            }

            SetSelect(select);
            UpdateStrings();

            pauseScreen.PlaySFX(0);
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Up, false) || Controller.isButtonPressedUpdate(Controller.Keys.LUp, false) || (selectHold <= -holdDelay && select > 0))
        {
            // Up wraps to the last row. Because dividerIndex is at least 2, skipping it upward
            // never goes below row 1.
            select -= 1;
            if (select < 0) select = dr - 1;

            if (dividerIndex >= minDividerIndex && select == dividerIndex)
            {
                select -= 1;
            }

            SetSelect(select);
            UpdateStrings();

            pauseScreen.PlaySFX(0);
        }
    }

    protected override void BeforeSetActive()
    {
        dividerImage.enabled = false;

        // Rebuilds from the current inventory on every opening, so items gained since the last
        // opening appear.
        ReloadMenuItems();
    }

    protected override void OnSetActive()
    {
        menuButtonPrompt.ResetToDefault();

        UpdateStrings();
    }

    /// <summary>
    /// Only the row whose item index matches the cursor is marked selected, and none while hide is
    /// set. menuSelectStates is indexed by item, not by menu row.
    /// </summary>
    protected override void AfterSetSelect(int s, bool immediate = false)
    {
        int itemTemp = s;
        if (dividerIndex >= minDividerIndex && select >= dividerIndex)
        {
            itemTemp = itemTemp - 1;
        }

        for (int i = 0; i < menuSelectStates.Length; i++)
        {
            if (menuSelectStates[i] != null)
            {
                menuSelectStates[i].selected = (!hide && (itemTemp == i));
            }
        }
    }

    void UpdateStrings()
    {
        // The divider row maps to -1, which clears the panel; rows after it map one item lower.
        int itemTemp = select;
        if (dividerIndex >= minDividerIndex && select >= dividerIndex)
        {
            if (select == dividerIndex)
            {
                itemTemp = -1;
            }
            else
            {
                itemTemp = itemTemp - 1;
            }
        }

        if (itemTemp >= 0 && itemTemp < keyItems.Length)
        {
            itemTitle.text = keyItems[itemTemp].Name;
            itemDescription.text = keyItems[itemTemp].Description;
            itemIcon.sprite = keyItems[itemTemp].itemDef.Icon;
            itemIcon.color = MainScr.SetColorAlpha(Color.white, 1f);

            // The equip prompt in slot 3 shows only for an equippable sword that the player does
            // not already hold as SwordID.
            bool equipSword = false;
            if (keyItems[itemTemp].CanEquip && keyItems[itemTemp].SpecialID > -1)
            {
                equipSword = true;
                if (MainScr.PlayerObj.GetComponent<Platformer3D>().SwordID == keyItems[itemTemp].SpecialID)
                {
                    equipSword = false;
                }
            }
            menuButtonPrompt.SetVisible(3, equipSword);
            menuButtonPrompt.SetString(3, "inventory_equip");
        }
        else
        {
            itemTitle.text = string.Empty;
            itemDescription.text = string.Empty;
            itemIcon.sprite = null;
            itemIcon.color = MainScr.SetColorAlpha(Color.white, 0f);

            menuButtonPrompt.SetVisible(3, false);
        }
    }

    void ReloadMenuItems()
    {
        Clear();

        keyItems = GameData.inventory.GetKeyItems(1); // 1: equippables first, as the divider below needs

        // 0 until an equippable sword is seen, 1 after one, and -1 once the divider is placed, so
        // it is placed at most once.
        int STATE = 0;
        
        dividerIndex = -1;
        menuSelectStates = new MenuSelectStateTSI[keyItems.Length];
        dividerRT.localPosition = new Vector2(dividerRT.localPosition.x, 96f);
        dividerImage.enabled = false;

        for (int i = 0; i < keyItems.Length; i++)
        {
            Item item = keyItems[i];

            GameObject prefab = Instantiate(keyItemPrefab, scrollMenuRT, false);

            string itemNameMod = item.Name;

            if (item.CanEquip && item.SpecialID > -1)
            {
                Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

                if (player.SwordID > -1 && player.SwordID == item.SpecialID)
                {
                    itemNameMod = "[" + MainScr.GetString("inventory_equipped") + "] " + itemNameMod;
                }

                if (STATE == 0) STATE = 1;
            }
            else if (GameData.itemDatabase.GetItemID(item.itemDef) == 500)
            {
                itemNameMod = itemNameMod + " x " + GameData.current.MomoEvent[81];
            }

            // The first non-equippable item after an equippable sword marks the divider position.
            if (!item.CanEquip && STATE == 1)
            {
                dividerIndex = i;
                STATE = -1;
                if (dividerIndex >= minDividerIndex)
                {
                    // Rows are 64 units apart, starting from 96. Example: i = 3 puts the divider
                    // at 96 - 192 = -96.
                    dividerRT.localPosition = new Vector2(dividerRT.localPosition.x, 96 - (64 * i));
                    dividerImage.enabled = true;
                }
            }
            
            prefab.transform.GetChild(0).GetComponent<Image>().sprite = keyItems[i].itemDef.Icon;
            prefab.transform.GetChild(1).GetComponent<TMP_Text>().text = itemNameMod;

            // Rows built before dividerIndex was set stay at -64 * i. This row and later ones
            // shift down one row once the divider is active. Example: with the divider at 3, item
            // 3 sits at -256.
            prefab.transform.localPosition = new Vector2(0, -64 * (i + ((dividerIndex >= minDividerIndex) ? 1 : 0)));

            prefabs.Add(prefab);
            menuSelectStates[i] = prefab.GetComponent<MenuSelectStateTSI>();
        }
        // Menu rows, counting the divider row when there is one.
        dr = keyItems.Length + ((dividerIndex >= minDividerIndex) ? 1 : 0);

        // At least scrollLim + 1 background lines, or one per row if there are more rows.
        int i2 = scrollLim + 1;
        if (dr > i2)
        {
            i2 = dr;
        }
        menuLineGenerator.lines = i2;
        menuLineGenerator.Clear();
        menuLineGenerator.Generate();

        if (dividerIndex >= minDividerIndex)
        {
            // Hides the background line at the divider row.
            menuLineGenerator.HideLine(dividerIndex);
        }

        // As first sibling, the selection highlight draws behind the rows.
        selectRT.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Relabels the existing rows in place. It relies on prefabs matching keyItems as
    /// ReloadMenuItems left them.
    /// </summary>
    void UpdateItemStrings()
    {
        for (int i = 0; i < keyItems.Length; i++)
        {
            Item item = keyItems[i];
            GameObject prefab = prefabs[i];

            string itemNameMod = item.Name;

            if (item.CanEquip && item.SpecialID > -1)
            {
                Platformer3D p = MainScr.PlayerObj.GetComponent<Platformer3D>();
                if (p.SwordID > -1 && p.SwordID == item.SpecialID)
                {
                    itemNameMod = "[" + MainScr.GetString("inventory_equipped") + "] " + itemNameMod;
                }
            }
            prefab.transform.GetChild(1).GetComponent<TMP_Text>().text = itemNameMod;
        }
    }

    void Clear()
    {
        for (int i = 0; i < prefabs.Count; i++)
        {
            Destroy(prefabs[i]);
        }
        prefabs.Clear();
    }
}
