/*
 * Drives a debug overlay on a UI Text that shows an averaged frame rate, a slowly refreshed
 * minimum frame rate and, when moreInfo is set, a block of scene, player and save-data values.
 * Start caches the player's Platformer3D and this object's Text, and shows the text only if
 * MainScr.debugMode is on. FixedUpdate shows or hides the text from MainScr.sys_debug, advances
 * the step counter that paces refreshes of the minimum, and resets the minimum on a button
 * combination. Update measures frame times and rebuilds the displayed string each frame while
 * debugging is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FrameRateCounter : MonoBehaviour
{
    private float m_last_time = 0;
    private float m_accum = 0;
    private int m_frames = 0;
    private float m_time_left = 0;
    private float m_result = 0;
    /// <summary>
    /// Seconds of real time over which per-frame rates are averaged before m_result changes.
    /// </summary>
    public float m_update_interval = 0.5f;
    private float cachedLowestFPS;
    private string txt;
    private string txt2;
    private string txt3;
    public Vector3 offset;
    private Text text;
    private bool moreInfo;
    private string moreInfoText;
    private Platformer3D p3d;
    private float step;
    /// <summary>
    /// The displayed minimum; 60 is both its starting value and its reset value, and it only takes
    /// new values from cachedLowestFPS when step passes 60.
    /// </summary>
    private float lowestFPS = 60;
    void Start()
    {
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        text = GetComponent<Text>();
        m_time_left = m_update_interval;
        m_last_time = Time.realtimeSinceStartup;
        if (MainScr.debugMode)
            text.enabled = true;
        else
            text.enabled = false;
    }
    void FixedUpdate()
    {
        // The text shows only when sys_debug is 1 and debugMode is on; sys_debug 0 hides it, and
        // any other value leaves visibility unchanged.
        if (MainScr.sys_debug == 1 && MainScr.debugMode)
        {
            // step grows by 60 per second of deltaTime, so it passes 60 about once a second, which
            // paces the minimum refresh in Update.
            step += 60 * Time.deltaTime;
            text.enabled = true;
            txt3 = ("Debug Commands Active\n");
            string str = ("-----");
            if (moreInfo)
            {
                moreInfoText = ("\nTex: " + MainScr.texture_quality + "\nRes: " + MainScr.resolution);
            }
            else
            {
                moreInfoText = string.Empty;
            }
        }
        else if (MainScr.sys_debug == 0)
        {
            txt3 = string.Empty;
            text.enabled = false;
        }
        // Holding MeleeAttack and Jump together resets both the shown and the pending minimum to
        // 60.
        if (Controller.isButtonDown(Controller.Keys.MeleeAttack))
        {
            if (Controller.isButtonDown(Controller.Keys.Jump))
            {//Flush the lowest FPS
                lowestFPS = 60;
                cachedLowestFPS = 60;
            }
        }
    }
    private void Update()
    {
        if (MainScr.sys_debug == 1 && MainScr.debugMode)
        {
            Scene currentScene = SceneManager.GetActiveScene();
            
                // realtimeSinceStartup is not scaled by Time.timeScale, so the rate stays
                // measurable while the game is slowed or paused.
                float current_time = Time.realtimeSinceStartup;
                float dt = current_time - m_last_time;
                m_last_time = current_time;

                m_time_left -= dt;
                // The sum collects instantaneous rates, so m_result is a mean of per-frame rates:
                // 25 frames of 0.02 s each add 50 apiece, giving 1250 / 25 = 50.
                m_accum += 1.0f / dt;
                m_frames++;

                if (m_time_left <= 0.0)
                {
                    m_result = m_accum / m_frames;
                    m_time_left = m_update_interval;

                    m_accum = 0.0f;
                    m_frames = 0;
                }

                // A new low is only staged here; it reaches the display at the next step rollover
                // below, so the shown minimum lags by up to about a second.
                if (m_result <= lowestFPS)
                {
                    cachedLowestFPS = m_result;
                }

                if (step > 60)
                {
                    lowestFPS = cachedLowestFPS;
                    step = 0;
                }
                txt = "FPS: " + m_result.ToString("f2") + "\nMinFPS: " + lowestFPS.ToString("f2");

                // This block is rebuilt every frame even when moreInfo is off and it is not shown.
                txt2 = ("\n" + moreInfoText + "\nActive scene: " + currentScene.name + "\nCurrent area number: " + MainScr.currentArea + "\nPlaythrough: " + GameData.current.MomoEvent[100] + "\nhp: " + Platformer3D.player_hp + "/" + Platformer3D.player_maxhp + "\natk/matk/def/mdef: " + Platformer3D.phys_attack + "/" + Platformer3D.mag_attack + "/" + Platformer3D.phys_defense + "/" + Platformer3D.mag_defense + "\nlevel/exp/next: " + Platformer3D.player_level + " / " + Platformer3D.player_xp + " / " + Platformer3D.player_maxxp + "\ncanAct: " + p3d.canAct + "\ncanActTimer: " + p3d.canActTimer + "\ndodge: " + p3d.dodge + "\nCombat Pause " + MainScr.sys_combatpaused + "\nEnemies defeated: " + GameData.current.MomoEvent[6] + "\nTotal Exp: " + GameData.current.MomoEvent[7] + "\nTotal Coins: " + GameData.current.MomoEvent[8]);
            if (moreInfo)
            {
                text.text = txt3 + txt + txt2;
            }
            else
            {
                text.text = txt3 + txt;
            }
        }
    }
}
