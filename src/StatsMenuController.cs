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
            "Level " + Platformer3D.player_level,
            "HP " + Mathf.CeilToInt(Platformer3D.player_hp) + " / " + Mathf.CeilToInt(Platformer3D.player_maxhp),
            "SP " + Mathf.CeilToInt(Platformer3D.player_sp) + " / " + Mathf.CeilToInt(Platformer3D.player_maxsp),
            "EXP " + Platformer3D.player_xp + " / " + Platformer3D.player_maxxp,
            "Attack " + (Platformer3D.phys_attack + Platformer3D.bonus_phys_attack),
            "Magic " + (Platformer3D.mag_attack + Platformer3D.bonus_mag_attack),
            "Defense " + (Platformer3D.phys_defense + Platformer3D.bonus_phys_defense),
            "Magic Defense " + (Platformer3D.mag_defense + Platformer3D.bonus_mag_defense),
            "Money " + Platformer3D.player_money,
            string.Format("Play Time {0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds),
            "Enemies Defeated " + (GameData.current != null ? GameData.current.MomoEvent[6] : 0)
        };
        for (int i = 0; i < statTexts.Length; i++)
        {
            if (statTexts[i] != null)
                statTexts[i].text = i < lines.Length ? lines[i] : string.Empty;
        }
    }
}
