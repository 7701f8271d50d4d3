/*
 * Ends the post-credits sequence by fading out, unloading the active scene, saving events 99 and
 * 98, and returning to the title screen. MainCutsceneSequence queues the dialogue steps once, with
 * UnloadScene called from inside the queue, and calls EndCutscene once step passes 30.
 * PostCutsceneSequence waits about two seconds after cutsceneOver. It then restores the player's
 * stats and death flags, shows and resets the title screen, and deactivates this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class PostCreditsCutscene : BaseCutscene
{
    public GameObject PlayerPosRef;
    public GameObject camPos;
    void Awake()
    {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        checks = new bool[32];
    }
    /// <summary>
    /// Runs from the dialogue queue between two fades; after the scene is unloaded the player is
    /// parked at 9999 on every axis.
    /// </summary>
    void UnloadScene()
    {
        MainScr.CameraScript2D.ResetCamera();
        CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
        Scene scene = SceneManager.GetActiveScene();
        SceneManager.UnloadScene(scene);
        MainScr.PlayerObj.transform.position = new Vector3(9999, 9999, 9999);
        MainScr.ResetAllNPCS();
        JSONArray events = new JSONArray();
        // Setting event 99 to 1 is what makes PoemeIntroCutscene destroy itself on later loads;
        // both events go to the current save slot along with updated playtime.
        events.Add(SaveLoad.CreateSetEventParam(99, 1));
        events.Add(SaveLoad.CreateSetEventParam(98, 4));
        SaveLoad.UpdateDataJSON(MainScr.saveSlot, events);
        SaveLoad.UpdatePlaytime(MainScr.saveSlot);
        Resources.UnloadUnusedAssets();
    }
    void MainCutsceneSequence()
    {
        if (active) CheckSkip();

        if (step > 0f && !checks[0])
        { // cutscene start
            DialogueManager dm = main.GetComponent<DialogueManager>();
            Vector3 v0 = new Vector3(0f, 0f, 0f);
            dm.push(new DialogueFunction(new System.Action<int>(ManageStep), 1));
            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dm.push(new DialogueWait(300));
            dm.push(new DialogueFunction(MusicFade));
            dm.push(new DialogueWait(70));
            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dm.push(new DialogueWait(100));
            dm.push(new DialogueFunction(UnloadScene));
            dm.push(new DialogueFunction(FadeOutInstant));
            // Evaluated once while queueing, so it sees event 99 as it was before the queued
            // UnloadScene step writes it.
            if (GameData.current.MomoEvent[99] == 0)
            {
                dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
                dm.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
                dm.push(new DialogueText(MainScr.GetString("sys_dia51"), v0));
                dm.push(new DialogueWait(70));
            }
            dm.push(new DialogueFunction(new System.Action<int>(ManageStep), 0));
            dm.push(new DialogueWait(5,true));
            dm.init();
            checks[0] = true;
        }

        if (step > 30f && !checks[5])
        {
            EndCutscene();
            checks[5] = true;
        }
    }
    void PostCutsceneSequence()
    {
        if (cutsceneOver) endCutsceneStep += 60f * Time.deltaTime;

        // The same two-second delay is used here: 120 units at 60 per second.
        if (endCutsceneStep > 120f)
        {
            FadeOutInstant();
            MainScr.CameraScript2D.ResetCamera();
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            MainScr.sys_cutscene = 0;
            Platformer3D p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
            p3d.DefaultStats();
            // Clears every death counter and flag, including the static Platformer3D.Dead, so the
            // player returns to the title screen alive.
            p3d.dead_step = 0;
            p3d.DeadCheck = false;
            p3d.DeadCheck2 = false;
            p3d.DeadCheck3 = false;
            Platformer3D.Dead = false;
            MainScr.TitleScreenObj.transform.gameObject.SetActive(true);
            MainScr.TitleScreenObj.GetComponent<TitleScreen>().Reset();
            // Reset runs before deactivation; unlike PoemeIntroCutscene, this object is kept
            // rather than destroyed.
            Reset();
            transform.gameObject.SetActive(false);
        }
    }
    void FixedUpdate()
    {
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
