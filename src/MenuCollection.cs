/*
 * Serializable cursor state for one menu. SetSelect records the chosen row or hides the cursor,
 * and flags the matching select-state objects. Update is called each frame with a delta time and
 * eases the cursor's RectTransform toward that row's slot. Init must run first, because Update
 * returns early without the cached RectTransform. A hidden cursor sits 64 units left of its
 * origin, and equip menus lay rows out in columns of three.
 */
using UnityEngine;

[System.Serializable]
public class MenuCollection
{
    public bool isEquipMenu;                //indicate the menu is equip menu

    public MenuSelectStateTSI[] menuSelectStates;

    private Vector2 prevPos;
    private Vector2 nextPos;

    private int select;
    /// <summary>
    /// Setting it to -1 forces the next Update to recompute the target even when select is
    /// unchanged.
    /// </summary>
    private int prevSelect;     // changing this = changing pos
    private float state;        // steady movement thru tweening function for initial positioning

    public MenuCursorTSI cursor;
    private RectTransform cursorRT;
    private Vector2 cursorOrigin;

    private bool hide = true;
    /// <summary>
    /// Vertical gap between rows, in anchored units.
    /// </summary>
    public float itemListSpacing = 64f;

    /// <summary>
    /// Caches the cursor's RectTransform and its starting anchored position as the origin. Because
    /// hide starts true, the cursor's first target is 64 units left of that origin. Without a
    /// cursor nothing is cached and Update does nothing.
    /// </summary>
    public void Init()
    {
        if (cursor != null)
        {
            cursorRT = cursor.GetComponent<RectTransform>();
            cursorOrigin = cursorRT.anchoredPosition;

            prevPos = cursorOrigin;
            prevPos.x += (hide) ? -64 : 0;
            nextPos = prevPos;
        }
    }

    public void Update(float deltaTime)
    {
        if (cursorRT == null) return;

        // Retargets only when the selection changed since the last target was set, starting from
        // the cursor's current position so an interrupted move continues smoothly.
        if (prevSelect != select)
        {
            prevPos = cursorRT.anchoredPosition;

            if (!isEquipMenu)
            {
                // List layout: row n sits n * itemListSpacing below the origin; select 3 with
                // spacing 64 gives y = origin.y - 192.
                nextPos = new Vector2(cursorOrigin.x - ((hide) ? 64 : 0), cursorOrigin.y - itemListSpacing * select);
            }
            else
            {
                // Grid layout of three rows per column, 490 apart. For select 4, the column is 4 /
                // 3 = 1, shifting x by 490, and the row is 4 % 3 = 1, shifting y down by 64.
                nextPos = new Vector2 (cursorOrigin.x - ((hide) ? 64 : 0) + (int)(select / 3) * 490, cursorOrigin.y - itemListSpacing * (select % 3));
            }
            state = 0f;

            prevSelect = select;
        }

        // Reaches 1 after 1/8 s of accumulated deltaTime; the move eases out when showing and
        // eases in when hiding.
        state = Mathf.MoveTowards(state, 1f, deltaTime * 8f);
        if (!hide)
        {
            cursorRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseOut(state, 0f, 1f, 1f));
        }
        else
        {
            cursorRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseIn(state, 0f, 1f, 1f));
        }
    }

    /// <summary>
    /// A negative s hides the cursor; a non-negative s shows it and resets the cursor object on
    /// first show. With immediate, the cursor jumps to the origin row, shifted left if hidden, and
    /// the next Update tweens from there to the selected row.
    /// </summary>
    public void SetSelect(int s, bool immediate = false)
    {
        if (s >= 0)
        {
            if (hide)
            {
                hide = false;
                prevSelect = -1;
                if (cursor) cursor.Reset();
            }

            select = s;
        }
        else
        {
            hide = true;
            prevSelect = -1;
        }

        if (immediate && cursorRT != null)
        {
            // Unlike the branch above, this stores s even when it is negative.
            select = s;

            Vector2 normalPos = cursorRT.anchoredPosition;
            normalPos.x = cursorOrigin.x - ((hide) ? 64 : 0);
            normalPos.y = cursorOrigin.y;
            cursorRT.anchoredPosition = normalPos;
            nextPos = normalPos;
            prevPos = normalPos;

            prevSelect = -1;
        }

        // Only entry s is marked selected, and none while hidden; null entries are skipped.
        for (int i = 0; i < menuSelectStates.Length; i++)
        {
            if (menuSelectStates[i] != null)
                menuSelectStates[i].selected = (!hide) && (s == i);
        }

    }

    /// <summary>
    /// Calls Reset on each non-null select-state object; cursor position and selection are left
    /// unchanged.
    /// </summary>
    public void ResetMenuStates()
    {
        for (int i = 0; i < menuSelectStates.Length; i++)
        {
            // Like SetSelect, this loop skips null entries.
            if (menuSelectStates[i] != null)
                menuSelectStates[i].Reset();
        }
    }
}
