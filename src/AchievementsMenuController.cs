/*
 * Builds one scrolled row per achievement from a prefab when the menu starts. Each row's text is
 * refreshed in Start and whenever the menu is set active: unlocked entries show name and
 * description, locked ones show dimmed placeholder text. Rows are created once, in the manager's
 * index order, and UpdateAchievements reads them back by that same index. Input moves a row
 * selection, and cancel leaves to another menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsMenuController : GenericMenuController
{
    public GameObject achievementObjPrefab;
    /// <summary>
    /// Row objects indexed like the manager's achievements; filled only by CreateAchievements.
    /// </summary>
    List<GameObject> achievements = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        // In this menu optionSpacing is the row height: row i is placed at y = -i * 128, so the
        // fourth row (i = 3) sits at -384.
        optionSpacing = 128; // Hacking to use it as an option height.
    }

    void Start()
    {
        CreateAchievements();
        UpdateAchievements();
    }

    protected override void OnSetActive()
    {
        UpdateAchievements();
    }

    protected override void InputUpdate()
    {
        // Cancel
        if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel))
        {
            OpenMenu(10, true);
            pauseScreen.PlaySFX(2);
        }
        // Navigation up / down.
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Down) || Controller.isButtonPressedUpdate(Controller.Keys.LDown) || (selectHold >= holdDelay && select < dr - 1))
        {
            ++select;
            if (select > dr - 1)
            {
                select = 0;
            }
            SetSelect(select);
            pauseScreen.PlaySFX(0);
        }
        else if (Controller.isButtonPressedUpdate(Controller.Keys.Up) || Controller.isButtonPressedUpdate(Controller.Keys.LUp) || (selectHold <= -holdDelay && select > 0))
        {
            --select;
            if (select < 0)
            {
                select = dr - 1;
            }
            SetSelect(select);
            pauseScreen.PlaySFX(0);
        }
    }

    void CreateAchievements()
    {
        // The line count, menuSelectStates and dr all take the achievement count, so navigation
        // bounds match the number of rows created.
        lineGenerator.SetLines(MainScr.achievementManager.ActivementCount);
        menuSelectStates = new MenuSelectStateTSI[MainScr.achievementManager.ActivementCount];
        dr = MainScr.achievementManager.ActivementCount;
        for (int i = 0; i < MainScr.achievementManager.ActivementCount; ++i)
        {
            AchievementsManager.Achievement_t achievement = MainScr.achievementManager.GetAchievement(i);

            GameObject achievementObj = Instantiate(achievementObjPrefab, scrollMenuRT.transform);
            // Expects the prefab to carry a MenuSelectStateTSI component; each row's state is
            // stored at the same index as its achievement.
            menuSelectStates[i] = achievementObj.GetComponent<MenuSelectStateTSI>();
            achievementObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (float)i * (-optionSpacing));
            achievements.Add(achievementObj);
        }
    }

    void UpdateAchievements()
    {
        for (int i = 0; i < MainScr.achievementManager.ActivementCount; ++i)
        {
            AchievementsManager.Achievement_t achievement = MainScr.achievementManager.GetAchievement(i);

            GameObject achievementObj = achievements[i];
            // Relies on the prefab having at least two TMP_Text children in hierarchy order: the
            // first gets the name and the second the description.
            TMPro.TMP_Text[] text = achievementObj.GetComponentsInChildren<TMPro.TMP_Text>();
            if(achievement.Unlocked)
            {
                text[0].color = MainScr.SetColorAlpha(text[0].color, 1f);
                text[1].color = MainScr.SetColorAlpha(text[1].color, 1f);
                text[0].text = achievement.Name;
                text[1].text = achievement.Description;
            }
            else
            {
                // Locked rows are drawn at half alpha and hide the real name and description.
                text[0].color = MainScr.SetColorAlpha(text[0].color, 0.5f);
                text[1].color = MainScr.SetColorAlpha(text[1].color, 0.5f);
                text[0].text = "???";
                text[1].text = string.Empty;
            }
        }
    }
}
