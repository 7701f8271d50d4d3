/*
 * Lists the save data's archive entries as a menu of text rows and shows the selected entry's
 * title and description in a separate panel. Start creates one row per entry from a prefab, and
 * OnSetActive rewrites the rows so newly unlocked entries show their names. InputUpdate moves the
 * selection, opens details only for unlocked entries and returns to menu 10 on cancel. Update
 * cross-fades the list and details groups from active and detailsSelected. select, selectHold,
 * active and deltaTime are inherited from GenericMenuController.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArchivesMenuController : GenericMenuController
{
    public RectTransform recordsMenuRT;

    public CanvasGroup recordsCanvasGroup;

    public CanvasGroup detailsCanvasGroup;

    public Text titleText;

    public TMP_Text descText;

    public GameObject recordObjPrefab;

    public MenuButtonPrompt menuButtonPrompt;

    /// <summary>
    /// True while the details panel is shown; in that state InputUpdate handles only Cancel.
    /// </summary>
    private bool detailsSelected;

    /// <summary>
    /// Used in TextMeshPro rich-text colour tags for the entry numbers and for locked rows.
    /// </summary>
    public string numberTextColor = "#9AD0FF";

    public string lockedTextColor = "#808080";

    /// <summary>
    /// Alpha change per 60th of a second; 0.1 fades a group fully in ten 60ths.
    /// </summary>
    private float detailsFadeSpeed = 0.1f;

    /// <summary>
    /// Rows in archiveData order, so row i shows entry i.
    /// </summary>
    private List<GameObject> records = new List<GameObject>();

    private void Start()
    {
        scrollLim = 10;
        languageXML = MainScr.language;
        CreateRecords();
        UpdateRecords();
    }

    private void CreateRecords()
    {
        menuSelectStates = new MenuSelectStateTSI[GameData.current.archiveData.Length];
        lineGenerator.SetLines(GameData.current.archiveData.Length);
        for (int i = 0; i < GameData.current.archiveData.Length; i++)
        {
            GameData.ArchiveData archiveData = GameData.current.archiveData[i];
            GameObject gameObject = Instantiate(recordObjPrefab, recordsMenuRT.transform);
            menuSelectStates[i] = gameObject.GetComponent<MenuSelectStateTSI>();
            // Rows are stacked 64 units apart going down; for example, entry index 3 sits at y
            // -192.
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (float)(i * -64));
            if (archiveData.unlocked)
            {
                // Example: unlocked entry index 0 reads "1." in the number colour followed by its
                // localized name, while a locked entry shows only its number and ??? in grey.
                gameObject.GetComponent<TMP_Text>().text = string.Format("<color={0}>{1}.</color> {2}", numberTextColor, i + 1, MainScr.GetString(archiveData.name));
            }
            else
            {
                gameObject.GetComponent<TMP_Text>().text = string.Format("<color={0}>{1}. ???</color>", lockedTextColor, i + 1);
            }
            records.Add(gameObject);
        }
        dr = GameData.current.archiveData.Length;
        titleText.text = string.Empty;
        descText.text = string.Empty;
    }

    private void UpdateRecords()
    {
        for (int i = 0; i < GameData.current.archiveData.Length; i++)
        {
            GameData.ArchiveData archiveData = GameData.current.archiveData[i];
            GameObject gameObject = records[i];
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (float)(i * -64));
            if (archiveData.unlocked)
            {
                gameObject.GetComponent<TMP_Text>().text = string.Format("<color={0}>{1}.</color> {2}", numberTextColor, i + 1, MainScr.GetString(archiveData.name));
            }
            else
            {
                gameObject.GetComponent<TMP_Text>().text = string.Format("<color={0}>{1}. ???</color>", lockedTextColor, i + 1);
            }
        }
        titleText.text = string.Empty;
        descText.text = string.Empty;
    }

    protected override void Update()
    {
        base.Update();
        CanvasGroup canvasGroup = recordsCanvasGroup;
        float alpha = recordsCanvasGroup.alpha;
        int to;
        if (active && !detailsSelected)
        {
            to = 1;
        }
        else
        {
            to = 0;
        }
        // MoveTowards limits the step to speed * deltaTime * 60, so at 60 frames per second an
        // alpha goes from 0 to 1 in 10 frames.
        canvasGroup.alpha = Mathf.MoveTowards(alpha, to, detailsFadeSpeed * deltaTime * 60f);
        CanvasGroup detailsGroup = detailsCanvasGroup;
        float detailsAlpha = detailsCanvasGroup.alpha;
        int detailsTarget;
        // Only one group fades in at a time, and both fade out while the menu is inactive.
        if (active && detailsSelected)
        {
            detailsTarget = 1;
        }
        else
        {
            detailsTarget = 0;
        }
        detailsGroup.alpha = Mathf.MoveTowards(detailsAlpha, detailsTarget, detailsFadeSpeed * deltaTime * 60f);
    }

    protected override void OnSetActive()
    {
        UpdateRecords();
        menuButtonPrompt.ResetToDefault();
    }

    protected override void InputUpdate()
    {
        if (detailsSelected)
        {
            if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, false))
            {
                // Leaves the details view and shows prompt 3 again, which was hidden on confirm.
                detailsSelected = false;
                pauseScreen.PlaySFX(2, -1f);
                menuButtonPrompt.SetVisible(3, true);
            }
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Down, false) || Controller.isButtonPressedUpdate(Controller.Keys.LDown, false) || (selectHold >= holdDelay && select < GameData.current.archiveData.Length - 1))
        {
            // A Down press always moves and wraps from the last row to the first; a held direction
            // past holdDelay only repeats while there is an entry below.
            select++;
            if (select > records.Count - 1)
            {
                select = 0;
            }
            SetSelect(select, false);
            pauseScreen.PlaySFX(0, -1f);
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Up, false) || Controller.isButtonPressedUpdate(Controller.Keys.LUp, false) || (selectHold <= -holdDelay && select > 0))
        {
            // Mirrors Down: a press wraps to the last row, and a held repeat stops at the first.
            select--;
            if (select < 0)
            {
                select = records.Count - 1;
                // With no rows, the wrap target would be -1, so select stays at 0.
                if (select < 0)
                {
                    select = 0;
                }
            }
            SetSelect(select, false);
            pauseScreen.PlaySFX(0, -1f);
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm, false))
        {
            // Confirm on a locked entry does nothing.
            if (GetArchiveData(select).unlocked)
            {
                UpdateDescription();
                detailsSelected = true;
                pauseScreen.PlaySFX(1, -1f);
                menuButtonPrompt.SetVisible(3, false);
            }
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
        {
            OpenMenu(10, true);
            pauseScreen.PlaySFX(2, -1f);
        }
    }

    /// <summary>
    /// An out-of-range select leaves both texts as they are.
    /// </summary>
    public void UpdateDescription()
    {
        if (select >= 0 && select < GameData.current.archiveData.Length)
        {
            GameData.ArchiveData archiveData = GameData.current.archiveData[select];
            string title = MainScr.GetString(archiveData.name);
            string description = MainScr.GetString(archiveData.description);
            if (archiveData.unlocked)
            {
                titleText.text = title;
                descText.text = description;
            }
            else
            {
                titleText.text = string.Empty;
                descText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// An out-of-range index returns a new entry built from empty strings instead of throwing.
    /// </summary>
    public GameData.ArchiveData GetArchiveData(int index)
    {
        if (index >= 0 && index < GameData.current.archiveData.Length)
        {
            return GameData.current.archiveData[index];
        }
        return new GameData.ArchiveData(string.Empty, string.Empty);
    }
}
