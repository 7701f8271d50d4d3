/*
 * Plays the demo's closing cutscene: a queued thank-you line, a slow fade, then a return to the
 * title screen. FixedUpdate first runs MainCutsceneSequence, which queues the dialogue once and
 * ends the cutscene after step passes 30. It then runs PostCutsceneSequence, which about two
 * seconds later restores the camera, HUD and cutscene state and destroys this object. The checks
 * flags make each stage fire only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoEndCutscene : BaseCutscene
{
    void Awake()
    {
        main = MainScr.MainObj;
        // Of the sixteen flags, this class uses only checks[0] and checks[5].
        checks = new bool[16];
    }

    void End()
    {
        // Runs from the dialogue queue after the 570-step wait, resetting player, music, area and
        // fog before it leaves the scene.
        FadeOutInstant();
        MainScr.PlayerObj.GetComponent<Platformer3D>().transform.position = Vector3.zero;
        MainScr.PlayerObj.GetComponent<Platformer3D>().LockedPosition = true;
        MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
        MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);
        MainScr.sys_cutscene = 1;
        MainScr.GameHUDObj.transform.gameObject.SetActive(false);
        MainScr.currentArea = 0;
        FogParticleManager.ResetFog();
        Scene s = SceneManager.GetActiveScene();
        SceneManager.UnloadScene(s);
        // Comes after the scene unload so that assets freed by it can be released.
        Resources.UnloadUnusedAssets();
        MainScr.TitleScreenObj.transform.gameObject.SetActive(true);
        MainScr.TitleScreenObj.GetComponent<TitleScreen>().Reset();
    }

    void MainCutsceneSequence()
    {
        if (active)
        {
            CheckSkip();
        }

        if (step > 0 && !checks[0])
        {
            DialogueManager dm = main.GetComponent<DialogueManager>();
            Vector3 monologueHUDPos = new Vector3(0, 0, 0);
            // Entries run in push order; init starts the queue only after all of them are pushed.
            dm.push(new DialogueFunction(ManageStep, 1));
            dm.push(new DialogueWait(180));
            dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
            dm.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
            dm.push(new DialogueText("Thank you for playing!", monologueHUDPos));
            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdVerySlow));
            dm.push(new DialogueWait(570));
            dm.push(new DialogueFunction(End));
            dm.push(new DialogueFunction(ManageStep, 0));
            dm.push(new DialogueWait(5, true));
            dm.init();
            // Set after init so the queue is built only on the first step above 0.
            checks[0] = true;
        }

        if (step > 30 && !checks[5])
        {
            EndCutscene();
            checks[5] = true;
        }
    }

    protected override void PostCutsceneSequence()
    {
        if (cutsceneOver)
        {
            // Grows about 60 per second of physics time, so the block below fires roughly two
            // seconds after cutsceneOver.
            endCutsceneStep += 60f * Time.deltaTime;
        }

        if (endCutsceneStep > 120f)
        {
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;
            CutsceneLetterBox.active = false;
            MainScr.CameraScript2D.ResetCamera();
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            PlayerFaceRight();
            MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            MainScr.sys_cutscene = 0;
            Destroy(this.gameObject);
        }
    }

	void FixedUpdate ()
    {
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
