/*
 * Drives an inventory page that lists the player's items of one type (active or passive) on the
 * left and the equipped slots on the right. Callers open or close it with SetActive, then call
 * SetSelect and UpdateItemDescription as the cursor moves. SetSelect feeds list selections into
 * UpdateScrollPos, which sets a target that Update eases the list toward each frame.
 * UpdateItemList rebuilds the rows from GameData.inventory and hands their select states to menu
 * collection 1, while collection 0 holds the five equipment slots: three active followed by two
 * passive. Update also fades the page's CanvasGroup in or out according to active.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPage : TimeScaleIndependentUpdate {
    public RectTransform scrollTransform;
    public MenuScrollBar scrollBar;
    public MenuCursorTSI selectCursor;
    public GameObject itemPrefab;
    public MenuLineGenerator lineGenerator;
    Coroutine scrollCoroutine;
    CanvasGroup canvasGroup;
    List<GameObject> itemList;
    int itemCount;
    public bool active;
    /// <summary>
    /// Index of the first visible row in the item list; ScrollTo instead stores an anchored y in
    /// it.
    /// </summary>
    int scroll;
    int select;
    /// <summary>
    /// Last list selection, so UpdateScrollPos runs only when the selection changes.
    /// </summary>
    int prevSelect;
    /// <summary>
    /// Height of one list row. Rows are placed at -64 times their index, and UpdateScrollPos uses
    /// the same 64 as a literal.
    /// </summary>
    const float itemListSpacing = 64f;
    float scrollPos;
    float fadeSpeed = 4f;
    /// <summary>
    /// Progress from 0 to 1 of the current scroll ease between scrollPrevPos and scrollNextPos;
    /// UpdateScrollPos resets it to 0.
    /// </summary>
    float scrollState;
    /// <summary>
    /// Number of list rows visible at once; both the scroll window and the scrollbar depend on it.
    /// </summary>
    int scrollLim = 13;
    Vector2 scrollPrevPos = Vector2.zero;
    Vector2 scrollNextPos = Vector2.zero;

    public ItemType menuType = ItemType.Passive;

    public MenuCollection[] menuCollections;
    public TMP_Text[] titleTexts;
    public TMP_Text[] equipmentTexts;
    public Image[] equipmentIcons;
    RectTransform[] equipTextRTs;

    void Start() {
        canvasGroup = GetComponent<CanvasGroup>();
        itemList = new List<GameObject>();

        for (int i = 0; i < menuCollections.Length; i++) {
            menuCollections[i].Init();
        }

        // Caches each equipment text's RectTransform so UpdateEquipmentText can move its left edge
        // to make room for an icon.
        equipTextRTs = new RectTransform[equipmentTexts.Length];
        for (int i = 0; i < equipmentTexts.Length; i++) {
            equipTextRTs[i] = equipmentTexts[i].GetComponent<RectTransform>();
        }
    }

    protected override void Update() {
        base.Update();

        if (active) {
            //Fade in
            if (canvasGroup.alpha < 1f) {
                // At fadeSpeed 4, a full fade from 0 to 1 takes 0.25 seconds of the base class's
                // deltaTime.
                canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1f, deltaTime*fadeSpeed);
            }
        }

        else {
            //Fade out
            if (canvasGroup.alpha > 0f) {
                canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0f, deltaTime*fadeSpeed);
            }
        }

        //Scroll animation for the actual item list
        for (int i = 0; i < menuCollections.Length; i++) {
            MenuCollection menu = menuCollections[i];
            menu.Update(deltaTime);
        }

        // At 8 per second the scroll ease finishes in 0.125 seconds; once scrollState reaches 1
        // the list stays at scrollNextPos.
        scrollState = Mathf.MoveTowards(scrollState, 1f, deltaTime*8f);
        scrollTransform.anchoredPosition = Vector3.Lerp(scrollPrevPos, scrollNextPos, Tween.CubicEaseOut(scrollState, 0f, 1f, 1f));
    }

    //These functions are called by the ItemMenu script
    //_________________________________________________________________________________________________________________

    public void ResetAlpha() {
        // Hides the page at once; Update then fades it back in while active is true.
        canvasGroup.alpha = 0f;
    }

    public void SetActive(bool b) {
        active = b;
        menuType = ItemType.Active; //Always open on the active items

        if (active) {
            //Setup used to create the items list (left side) and show the equipment (right side)
            UpdateItemList();
            UpdateEquipmentText();

            //Reset all menus
            for (int i = 0; i < menuCollections.Length; i++) {
                menuCollections[i].ResetMenuStates();

				//Set all select to 0 immediately (the place that the cursor positions)
                if (i == 0) {
					//0 is to set the position of the cursor
                    SetSelect(i, 0, true);
                }
                else {
                    // -1 clears the highlight in every other collection, so only the first
                    // equipment slot starts selected.
                    SetSelect(i, -1, false);
                }
            }
        }

        //Write down everything inside so that after exiting the menu, all the cursors go away, and in pausemenu, it isnt hover over any option
        else {
            for (int i = 0; i < menuCollections.Length; i++) {
                SetSelect(i, -1, false);
            }
        }
    }

    /// <summary>
    /// Maps a cursor position to menu collection m. Collection 0 holds active equipment at indices
    /// 0 to 2 and passive equipment at 3 and 4, so in passive mode s is shifted by 3; for example,
    /// passive slot 1 becomes index 4. In collection 1, the item list, a non-negative s also
    /// becomes the list selection, and the list scrolls when it differs from the last one. An m
    /// outside the collections is ignored.
    /// </summary>
    public void SetSelect(int m, int s, bool immediate = false) {
        if (m >= 0 && m < menuCollections.Length) {
            if (m == 0) {
                if (menuType == ItemType.Active) {
                    menuCollections[m].SetSelect(s, immediate);
                }
                else {
                    menuCollections[m].SetSelect(s+3, immediate);
                }
            }

            else {
                menuCollections[m].SetSelect(s, immediate);
            }

            if (m == 1 && s > -1) {
                select = s;
                if (prevSelect != select) {
                    UpdateScrollPos(immediate);
                }
                prevSelect = select;
            }
        }
    }

    /// <summary>
    /// Keeps the selected row inside a window of scrollLim rows. Example with scrollLim 13:
    /// scrollPos 0 and select 13 give scrollPos 1, which shows rows 1 to 13; a later select of 0
    /// gives scrollPos 0 again. The target anchored y is scrollPos times 64, which lifts the rows
    /// because they sit at negative y. With immediate set, the ease is skipped and the list snaps
    /// into place.
    /// </summary>
    public void UpdateScrollPos(bool immediate = false) {
        //Move scrollbar up if index is higher.
        if (select < scrollPos) {
            scrollPos = select;
        }

        //Move scrollbar down if index is lower.
        else if (select >= scrollPos + scrollLim) {
            scrollPos = select - (scrollLim - 1);
        }

        scrollPrevPos = scrollTransform.anchoredPosition;
        scrollNextPos = new Vector2(0, scrollPos*64f);
        scrollState = 0f;

        if (immediate) {
            scrollPrevPos = scrollNextPos;
            scrollState = 1f;
            scrollTransform.anchoredPosition = scrollNextPos;
        }

        int itemCount = this.itemCount;
        // The scrollbar moves only when rows exceed the window, which also keeps the divisor
        // positive. With 20 rows and scrollPos 7, the bar sits at 7 / 7 = 1, the bottom.
        if (itemCount > scrollLim) {
            float scrollBarPercent = scrollPos/(itemCount-scrollLim);
            scrollBar.SetPosition(scrollBarPercent, immediate);
        }
    }

    /// <summary>
    /// Shows the name and effect of the hovered entry in titleTexts[1] and titleTexts[2], or clears
    /// both when nothing matches. For m 0, s is an equipment slot of the current type; for m 1, s
    /// is a list row.
    /// </summary>
    public void UpdateItemDescription(int m, int s) {
        if (titleTexts.Length < 3) {
            return;
        }

        string title = string.Empty;
        string body = string.Empty;

        if (m == 0) { //Equipment menu
            if (menuType == ItemType.Active && GameData.inventory.GetActiveEquip(s) != null) {
                title = GameData.inventory.GetActiveEquip(s).Name;
                body = GameData.inventory.GetActiveEquip(s).Effect;
            }

            else if (menuType == ItemType.Passive && GameData.inventory.GetPassiveEquip(s) != null) {
                title = GameData.inventory.GetPassiveEquip(s).Name;
                body = GameData.inventory.GetPassiveEquip(s).Effect;
            }
        }

        else if (m == 1) { //Item list
            // Row 0 of the list is the empty entry built by UpdateItemList. So row 3 asks the
            // inventory for item 2, and row 0 leaves the texts empty.
            s--;
            if (s >= 0) {
                if (menuType == ItemType.Active && GameData.inventory.GetActiveItem(s) != null) {
                    title = GameData.inventory.GetActiveItem(s).Name;
                    body = GameData.inventory.GetActiveItem(s).Effect;
                }

                else if (menuType == ItemType.Passive && GameData.inventory.GetPassiveItem(s) != null) {
                    title = GameData.inventory.GetPassiveItem(s).Name;
                    body = GameData.inventory.GetPassiveItem(s).Effect;
                }
            }
        }

        titleTexts[1].text = title;
        titleTexts[2].text = body;
    }

    /// <summary>
    /// Returns the item equipped in the given slot of the current menu type, or null when that slot
    /// is empty.
    /// </summary>
    public Item GetEquip(int slot) {
        if (menuType == ItemType.Active && GameData.inventory.GetActiveEquip(slot) != null) {
            return GameData.inventory.GetActiveEquip(slot);
        }
        if (menuType == ItemType.Passive && GameData.inventory.GetPassiveEquip(slot) != null) {
            return GameData.inventory.GetPassiveEquip(slot);
        }
        return null;
    }

    /// <summary>
    /// Expects at least five equipment texts and icons. Entries 0 to 2 show active slots and
    /// entries 3 and 4 show passive slots, matching the offset of 3 in SetSelect.
    /// </summary>
    public void UpdateEquipmentText() {
		//Clear the equipment icons and preset the active equip & passive equip text to the default (no item)
        for (int k = 0; k < equipmentIcons.Length; k++) {
            equipmentIcons[k].sprite = null;
            equipmentIcons[k].enabled = false;
        }

		//Managing Active equipment
        for (int i = 0; i < 3; i++) {
            RectTransform textRT = equipTextRTs[i];
            // Each slot starts with its text at the left edge and the "ui_none" label. An equipped
            // item with an icon enables the icon and moves the text 64 units right.
            textRT.offsetMin = new Vector2(0, textRT.offsetMin.y);

            string s = MainScr.GetString("ui_none");
            Item itm = GameData.inventory.GetActiveEquip(i);

            if (itm != null) {
                s = itm.Name;

                if (itm.Icon != null) {
                    equipmentIcons[i].sprite = itm.Icon;
                    equipmentIcons[i].enabled = true;
                    textRT.offsetMin = new Vector2(64, textRT.offsetMin.y);
                }
            }

            equipmentTexts[i].text = s;
        }

		//Managing passive equipment
        for (int i = 0; i < 2; i++) {
            RectTransform textRT = equipTextRTs[i + 3];
            textRT.offsetMin = new Vector2(0, textRT.offsetMin.y);

            string s = MainScr.GetString("ui_none");
            Item itm = GameData.inventory.GetPassiveEquip(i);

            if (itm != null) {
                s = itm.Name;

                if (itm.Icon != null) {
                    equipmentIcons[i+3].sprite = itm.Icon;
                    equipmentIcons[i+3].enabled = true;
                    textRT.offsetMin = new Vector2(64, textRT.offsetMin.y);
                }
            }

            equipmentTexts[i + 3].text = s;
        }
    }

    /// <summary>
    /// Fills one list row; child 0 must hold the icon Image and child 1 the text. A null item gives
    /// the "ui_none" row. An item without an icon keeps the text at the left edge, and one with an
    /// icon shifts it 64 units to clear the icon.
    /// </summary>
    void SetTextObjPos(RectTransform textRT, Item itm = null) {
        Image iconImg = textRT.GetChild(0).GetComponent<Image>();
        RectTransform rt = textRT.GetChild(1).GetComponent<RectTransform>();
        TMP_Text text = textRT.GetChild(1).GetComponent<TMP_Text>();

        if (itm != null) {
            text.text = itm.Name;

            if (itm.Icon != null) {
                iconImg.sprite = itm.Icon;
                iconImg.enabled = true;
                rt.offsetMin = new Vector2(64, rt.offsetMin.y);
            }
            else {
                iconImg.enabled = false;
                rt.offsetMin = new Vector2(0, rt.offsetMin.y);
            }
        }

        else {
            text.text = MainScr.GetString("ui_none");
            iconImg.enabled = false;
            rt.offsetMin = new Vector2(0, rt.offsetMin.y);
        }
    }

    /// <summary>
    /// Rebuilds every row for the current menuType and resets the selection to the top. Does
    /// nothing when the scroll container or the row prefab is missing.
    /// </summary>
    public void UpdateItemList() {
        if (scrollTransform == null || itemPrefab == null) {
            return;
        }

        //Clearing the list of items, resetting the values
        for (int i = 0; i < itemList.Count; i++) {
            if (itemList[i] != null) {
                Destroy(itemList[i]);
            }
        }

        itemList.Clear();
        itemCount = 0;

        //Managing the empty item
        for (int i = -1; i < GameData.inventory.Count; i++) {
            if (i == -1) {
                GameObject itemObj = Instantiate(itemPrefab, scrollTransform, false);
                RectTransform textRT = itemObj.GetComponent<RectTransform>();

                SetTextObjPos(textRT);

                textRT.anchoredPosition = new Vector2(0f, itemCount * -itemListSpacing);
                itemList.Add(itemObj);
                itemCount++;
            }

            //Manage all the additional items
            else if (GameData.inventory.GetItem(i).Type == menuType) { //Check if the type is the item we want to materialize
                GameObject itemObj = Instantiate(itemPrefab, scrollTransform, false);
                RectTransform textRT = itemObj.GetComponent<RectTransform>();

                SetTextObjPos(textRT, GameData.inventory.GetItem(i));

                itemObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, itemCount*-itemListSpacing);
                itemList.Add(itemObj);
                itemCount++;
            }
        }

        // The scrollbar shows only when rows exceed scrollLim. Its height is the visible fraction:
        // 26 rows give 13 / 26 = 0.5.
        scrollBar.SetVisible(itemCount > scrollLim);

        if (itemCount > scrollLim) {
            scrollBar.SetScrollbarHeight((float)scrollLim/itemCount);
        }

        //Enabling the list item select function, and resetting the item select number to 0
        select = 0;
        // Snaps the view to the top with no ease.
        UpdateScrollPos(true);

        //Check if theres more than 1 (1 is the list, 0 is the equipment) , and change the state of menu select state TSI to list items instead of the equipment
        if (menuCollections.Length > 1) {
            // Collection 1 gets one select state per row, taken from each row's
            // MenuSelectStateTSI, so its indices match the list rows including the empty one.
            menuCollections[1].menuSelectStates = new MenuSelectStateTSI[itemCount];
            for (int i = 0; i < itemList.Count; i++) {
                menuCollections[1].menuSelectStates[i] = itemList[i].GetComponent<MenuSelectStateTSI>();
            }
        }

        // The line generator is only grown, never shrunk, so it keeps at least as many lines as
        // the longest list shown.
        if (itemCount > lineGenerator.lines) {
            lineGenerator.SetLines(itemCount);
        }
    }

    /// <summary>
    /// Number of equipment slots for the current type: 3 for active, 2 for passive, as laid out in
    /// UpdateEquipmentText.
    /// </summary>
    public int EquipSlots {
        get {
            if (menuType == ItemType.Active) {
                return 3;
            }
            return 2;
        }
    }

    public int ItemCount {
        get {
            return itemCount;
        }
    }

    /// <summary>
    /// Toggles between active and passive items and rebuilds the list. It then shows equipment slot
    /// 0's description, eases the list back to the top, clears the list cursor and selects the
    /// first equipment slot. Any earlier scroll coroutine is stopped first so that two coroutines
    /// don't write the position at once.
    /// </summary>
    public void SwitchMenuType() {
        if (menuType == ItemType.Active) {
			//Switch the menu type to Passive
            menuType = ItemType.Passive;
        }
        else {
			//Switch the menu type to Active
            menuType = ItemType.Active;
        }

        UpdateItemList();
        UpdateItemDescription(0,0);

        //Scroll to top
        scroll = 0;

        if (scrollCoroutine != null) {
            StopCoroutine(scrollCoroutine);
        }

        scrollCoroutine = StartCoroutine(ScrollTo(scroll*itemListSpacing));
        SetSelect(1, -1, true);
        SetSelect(0, 0, false);

    }

    public void SetCursorAnimated(bool b) {
        selectCursor.active = b;
    }

    /// <summary>
    /// Eases the list from the current scrollPos to target_pos over 0.25 seconds (4 per second)
    /// with cubic ease-out. Here scrollPos holds the anchored y itself rather than a row index.
    /// </summary>
    IEnumerator ScrollTo(float target_pos) {
        RectTransform rt = scrollTransform.GetComponent<RectTransform>();
        float start_pos = scrollPos;
        float lerp = 0;

        while (lerp < 1) {
            lerp = Mathf.MoveTowards(lerp, 1, deltaTime*4f);
            scrollPos = Mathf.Lerp(start_pos, target_pos, Tween.CubicEaseOut(lerp, 0f, 1f, 1f));
            rt.anchoredPosition = new Vector2(0f, scrollPos);
            yield return null;
        }
    }
}
