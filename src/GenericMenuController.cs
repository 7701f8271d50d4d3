/*
 * Provides shared menu behaviour driven by the deltaTime supplied by its base class. It fades the
 * canvas group, holds input back behind a load delay, tracks a held up or down direction, tweens a
 * selection cursor, and scrolls a list to keep the selection visible. SetActive opens or closes
 * the menu and starts the delay; once the delay ends, Update calls the subclass's InputUpdate each
 * frame. When select changes, Update retargets the cursor and then calls UpdateScrollPos, which
 * reads the new cursor target to position the list and the scroll bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericMenuController : TimeScaleIndependentUpdate
{
    // EXTERNAL REFERENCES
    // --------------------------------
    public bool active;
    protected PauseScreen pauseScreen;
    protected CanvasGroup canvasGroup;

    public RectTransform scrollMenuRT;
    public RectTransform selectRT;
    public int select;
    /// <summary>
    /// Signed hold time: positive while down is held, negative while up is held, and zero when
    /// neither is held.
    /// </summary>
    protected float selectHold = 0f;
    protected float holdDelay = 0.4f;
    /// <summary>
    /// Once a hold reaches holdDelay it is set back to holdReset, so after the first 0.4 s it
    /// cycles through a 0.05 s band.
    /// </summary>
    protected float holdReset = 0.35f;

    protected string[] xmlStringRef;
    protected string languageXML = "EN";
    protected int flag;

    public MenuSelectStateTSI[] menuSelectStates;
    protected GameObject[] menuInstances;
    protected bool useMenuInstanceSpacing;
    protected int dr = 1;  // DISPLAY_RANGE

    protected bool hide = true;
    protected int prevSelect;
    protected Vector2 prevPos;
    protected Vector2 nextPos;
    protected float state;
    protected float horizontalSpacing = 64f;
    protected float optionSpacing = 64f;
    protected Vector2 origin;
    protected MenuCursorTSI menuCursor;

    public MenuScrollBar scrollBar;
    /// <summary>
    /// Number of rows visible at once when rows use fixed spacing.
    /// </summary>
    protected int scrollLim = 5;
    protected int scrollPos;
    protected float scrollState;
    protected Vector2 scrollPrevPos = Vector2.zero;
    protected Vector2 scrollNextPos = Vector2.zero;

    public MenuLineGenerator lineGenerator;



    protected float loadTimer = 0f;
    protected int loaded = 0;


    protected override void Awake()
    {
        base.Awake();

        pauseScreen = GetComponentInParent<PauseScreen>();
        canvasGroup = GetComponent<CanvasGroup>();

        if (selectRT)
        {
            menuCursor = selectRT.GetComponent<MenuCursorTSI>();
            origin = selectRT.anchoredPosition;
            prevPos = origin;
            prevPos.x += (hide ? -64 : 0);
            nextPos = prevPos;
        }
    }

    protected override void Update()
    {
        base.Update();


        float invLerpSpeed = 1;
        if (pauseScreen != null)
        {
            invLerpSpeed = pauseScreen.menuFadeSpeed;
        }
        // Fades toward 1 only while active and past the load delay, otherwise toward 0. The rate
        // is 12 per second times menuFadeSpeed, so a full fade takes 1/12 s at speed 1.
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, (active && loaded == 1 ? 1.0f : 0.0f), 0.2f * deltaTime * 60.0f * invLerpSpeed);

        // handle timer loop
        if(active && loaded == 0)
        {
            loadTimer = Mathf.MoveTowards(loadTimer, 0.0f, deltaTime);
            if(loadTimer == 0.0f)
            {
                loaded = 1;
            }
        }

        // Updates the timer based on key input
        if (active && loaded == 1)
        {
            // updates input, all menu scripts inherit from this
            InputUpdate();

            if (!Controller.isButtonDownUpdate(Controller.Keys.Down) && !Controller.isButtonDownUpdate(Controller.Keys.Up) && !Controller.isButtonDownUpdate(Controller.Keys.LDown) && !Controller.isButtonDownUpdate(Controller.Keys.LUp))
            {
                selectHold = 0f;
            }
            else
            {
                if (Controller.isButtonDownUpdate(Controller.Keys.Down) || Controller.isButtonDownUpdate(Controller.Keys.LDown))
                {
                    // Pressing down while the timer is negative from an up hold zeroes it first,
                    // so each direction starts its own count.
                    if (selectHold >= holdDelay)
                        selectHold = holdReset;
                    else if (selectHold < 0f)
                        selectHold = 0f;
                    else
                        selectHold += deltaTime;
                }

                if (Controller.isButtonDownUpdate(Controller.Keys.Up) || Controller.isButtonDownUpdate(Controller.Keys.LUp))
                {
                    if (selectHold <= -holdDelay)
                        selectHold = -holdReset;
                    else if (selectHold > 0f)
                        selectHold = 0f;
                    else
                        selectHold -= deltaTime;
                }

            }
        }

        if (selectRT)
        {
            if (prevSelect != select)
            {
                prevPos = selectRT.anchoredPosition;

                float posY = origin.y - optionSpacing * select;
                // With instance spacing, the cursor aligns to the selected instance's own y, which
                // allows rows of uneven height; out-of-range indexes fall back to fixed spacing.
                if (useMenuInstanceSpacing && select >= 0 && select < menuInstances.Length)
                {
                    posY = menuInstances[select].GetComponent<RectTransform>().anchoredPosition.y;
                }

                nextPos = new Vector2(origin.x - (hide ? horizontalSpacing : 0), posY);
                state = 0.0f;

                prevSelect = select;

                // Must follow the nextPos update, because UpdateScrollPos reads nextPos.y in
                // instance mode.
                UpdateScrollPos();
            }

            state = Mathf.MoveTowards(state, 1.0f, deltaTime * 8.0f);
            if (!hide)
            {
                selectRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseOut(state, 0.0f, 1.0f, 1.0f));
            }
            else
            {
                selectRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseIn(state, 0.0f, 1.0f, 1.0f));
            }

            if (scrollMenuRT)
            {
                scrollState = Mathf.MoveTowards(scrollState, 1.0f, deltaTime * 8.0f);
                scrollMenuRT.anchoredPosition = Vector2.Lerp(scrollPrevPos, scrollNextPos, Tween.CubicEaseOut(scrollState, 0.0f, 1.0f, 1.0f));
            }
        }
    }

    protected virtual void InputUpdate()
    {

    }

    protected virtual void OnSetActive()
    {

    }

    protected virtual void BeforeSetActive()
    {

    }

    protected virtual void AfterSetSelect(int s, bool immediate = false)
    {
        for (int i = 0; i < menuSelectStates.Length; i++)
        {
            if (menuSelectStates[i] != null)
            {
                menuSelectStates[i].selected = ((!hide) && (s == i));
            }
        }
    }

    protected void OpenMenu(int menu, bool ret = false)
    {
        pauseScreen.OpenMenu(menu, ret, 0);
    }
    protected void OpenMenu(PauseScreen.Menu menu, bool ret = false)
    {
        pauseScreen.OpenMenu(menu, ret, 0);
    }

    public void SetSelect(int s, bool immediate = false)
    {
        // With no select states the call does nothing, so select, hide and the cursor position
        // stay unchanged.
        if (menuSelectStates.Length == 0)
        {
            return;
        }

        if (s >= 0)
        {
            if (hide)
            {
                hide = false;
                prevSelect = -1;

                if (menuCursor)
                    menuCursor.Reset();
            }

            select = s;
        }
        else
        {
            hide = true;
            prevSelect = -1;
        }

        if (immediate && selectRT)
        {

            // The immediate position uses origin's x without the hidden offset and clears
            // prevSelect, so Update's next pass retargets the tween from this spot.
            Vector2 pos = origin;
            pos.y += (select * optionSpacing * -1);
            selectRT.anchoredPosition = pos;
            prevPos = pos;
            prevSelect = -1;
        }

        AfterSetSelect(s, immediate);

    }

    public virtual void SetActive(bool a, bool ret = false, int f = 0)
    {
        active = a;
        flag = f;
        if (active)
        {
            BeforeSetActive();

            // When ret is set, the previous select and scroll position are kept; otherwise the
            // list starts at the top.
            if (!ret)
            {
                scrollPos = 0;
                select = 0;
            }

            if (scrollBar != null)
            {
                // The bar height is the visible fraction: 5 visible rows out of a dr of 10 gives
                // 0.5, and a dr of 5 or less gives a full bar.
                if (dr > scrollLim && dr > 0)
                    scrollBar.SetScrollbarHeight((float)scrollLim / (float)dr);
                else if (dr <= scrollLim)
                    scrollBar.SetScrollbarHeight(1f);

                UpdateScrollPos(true);
            }

            SetSelect(select, true);

            // initialize timer for delay
            loadTimer = pauseScreen.menuLoadDelay / 60f;
            // A menuLoadDelay of 6 gives 0.1 s before input and fade-in begin.
            loaded = 0;

            OnSetActive();
        }
        else
        {
            // Closing hides the cursor but keeps select, so a later open with ret returns to the
            // same row.
            SetSelect(-1);
        }
    }

    public virtual void UpdateScrollPos(bool immediate = false)
    {
        // abort
        if (scrollMenuRT == null)
        {
            return;
        }

        scrollPrevPos = scrollMenuRT.anchoredPosition;

        if (useMenuInstanceSpacing)
        {
            float scrollTop = scrollMenuRT.anchoredPosition.y;
            // The cursor's y target is negated into a downward distance so it can be compared with
            // the list's offset.
            float viewport = -nextPos.y;

            float tabHeight = scrollMenuRT.sizeDelta.y;
            // A row above the visible top scrolls the list up to it. A row more than tabHeight
            // below the top scrolls so it sits at the bottom edge. Rows already in view leave
            // scrollNextPos as it was.
            if (viewport < scrollTop)
            {
                scrollState = 0.0f;
                scrollNextPos = new Vector2(0, viewport);
            }
            else if (viewport - scrollTop > tabHeight)
            {
                scrollState = 0.0f;
                scrollNextPos = new Vector2(0, viewport - tabHeight);
            }
            // The scroll bar follows the rows scrolled past.
            scrollPos = Mathf.RoundToInt(scrollNextPos.y / optionSpacing);
        }
        else
        {
            // Keeps select within the window from scrollPos to scrollPos + scrollLim - 1. With
            // scrollLim 5 and scrollPos 0, select 5 moves scrollPos to 1, and select 0 moves it
            // back to 0.
            if (select < scrollPos)
            {
                scrollPos = select;
            }
            else if (select >= scrollPos + scrollLim)
            {
                scrollPos = select - (scrollLim - 1);
            }

            // Each row scrolled past shifts the list up by optionSpacing, so scrollPos 1 gives a y
            // of 64 at the default spacing.
            scrollNextPos = new Vector2(0, scrollPos * optionSpacing);
        }


        scrollState = 0.0f;

        // An immediate update snaps the list and resets the bar to 0; when dr exceeds scrollLim,
        // the position set below is also applied without animation.
        if (immediate)
        {
            scrollPrevPos = scrollNextPos;
            scrollState = 1.0f;
            scrollMenuRT.anchoredPosition = scrollNextPos;

            if (scrollBar)
            {
                scrollBar.SetPosition(0f, true);
            }
        }

        // DISPLAY_RANGE separates scrolling from the number of objects
        if (dr > scrollLim)
        {
            // The fraction of the scroll range used: scrollPos 1 with dr 10 and scrollLim 5 gives
            // 0.2.
            float p = (float)scrollPos / (float)(dr - scrollLim);
            if (scrollBar)
            {
                scrollBar.SetPosition(p, immediate);
            }
        }
    }
}
