using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stats page of the pause menu (Records > Stats): one line per value of the player, refreshed each
/// time it opens. Cancel or Confirm goes back to Records.
/// </summary>
public class StatsMenuController : GenericMenuController
{
    /// <summary>
    /// Filled in order: level, HP, SP, EXP, attack, magic, defense, magic defense, money, play time
    /// and enemies defeated; extra entries are left blank.
    /// </summary>
    public Text[] statTexts;

    protected override void Awake()
    {
        base.Awake();
        if (menuSelectStates == null)
            menuSelectStates = new MenuSelectStateTSI[0];
    }

    protected override void OnSetActive()
    {
        UpdateStats();
    }

    protected override void InputUpdate()
    {
        if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true) || Controller.isButtonPressedUpdate(Controller.Keys.Confirm, true))
        {
            OpenMenu(10, true);
            pauseScreen.PlaySFX(2);
        }
    }

    void UpdateStats()
    {
        // Play time is shown in whole hours, so 25 hours reads 25:00:00.
        TimeSpan t = TimeSpan.FromSeconds(PlaytimeCounter.playtime);
        string[] lines = {
            MainScr.GetString("ui_level") + " " + Platformer3D.player_level,
            MainScr.GetString("ui_hp") + " " + Mathf.CeilToInt(Platformer3D.player_hp) + " / " + Mathf.CeilToInt(Platformer3D.player_maxhp),
            MainScr.GetString("ui_sp") + " " + Mathf.CeilToInt(Platformer3D.player_sp) + " / " + Mathf.CeilToInt(Platformer3D.player_maxsp),
            MainScr.GetString("ui_exp") + " " + Platformer3D.player_xp + " / " + Platformer3D.player_maxxp,
            MainScr.GetString("sys_dia31") + " " + (Platformer3D.phys_attack + Platformer3D.bonus_phys_attack),
            MainScr.GetString("sys_dia32") + " " + (Platformer3D.mag_attack + Platformer3D.bonus_mag_attack),
            MainScr.GetString("sys_dia33") + " " + (Platformer3D.phys_defense + Platformer3D.bonus_phys_defense),
            MainScr.GetString("sys_dia34") + " " + (Platformer3D.mag_defense + Platformer3D.bonus_mag_defense),
            MainScr.GetString("ui_ink") + " " + Platformer3D.player_money,
            string.Format("{0} {1:D2}:{2:D2}:{3:D2}", MainScr.GetString("ui_playtime"), (int)t.TotalHours, t.Minutes, t.Seconds),
            MainScr.GetString("ui_enemies_defeated") + " " + (GameData.current != null ? GameData.current.MomoEvent[6] : 0)
        };
        for (int i = 0; i < statTexts.Length; i++)
        {
            if (statTexts[i] != null)
                statTexts[i].text = i < lines.Length ? lines[i] : string.Empty;
        }
    }
}
