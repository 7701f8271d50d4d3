/*
 * Plays an ending cutscene by pushing its whole sequence into the DialogueManager in one batch and
 * starting it with init. The sequence covers fades, scene swaps, NPC placement, camera moves and
 * dialogue lines. FixedUpdate drives both phases every physics tick. MainCutsceneSequence pushes
 * the sequence once after step becomes positive, guarded by checks[0], and sets cutsceneOver once
 * step passes 30, guarded by checks[5]. PostCutsceneSequence then counts a short delay before
 * awarding ACH7, resetting NPCs and destroying this object.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WitchEndingCutscene : BaseCutscene
{
    public GameObject BlackBG;
    public GameObject PlayerPosRef;
    public GameObject AmeliaPos;
    public GameObject CamphorPos;
    public GameObject camPos;
    public GameObject camPos2;
    public GameObject ForestScene;
    public GameObject BedroomScene;
    public GameObject CoronationScene;
    public GameObject FranScene;
    public GameObject FranScenePS;
    public PostProcessingProfile bedroomPP;
    public PostProcessingProfile coronationPP;

    // Sets variables needed for the cutscene sequence.
    private void Awake()
    {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        // One-shot guard flags for sequence sections; indexes 0 and 5 are the ones used here.
        checks = new bool[32];
    }

    //Triggers the credits roll.
    public void Credits()
    {
        StaffRoll.active = true;
    }

    //Disables the forest scene and sets the area load of the game properly.
    void DisableForestScene()
    {
        // Pushed after the first FadeIn and a wait of 180 and before the following FadeOut, so
        // this and the other setup entries happen between those two fades.
        GameData.current.MomoEvent[275] = 0;
        ForestScene.transform.gameObject.SetActive(false);
        MainScr.currentArea = 8;
    }

    //Disables the bedroom environment.
    void DisableBedroomScene()
    {
        BedroomScene.transform.gameObject.SetActive(false);
    }

    //Disables the coronation environment.
    void DisableCoronationScene()
    {
        CoronationScene.transform.gameObject.SetActive(false);
    }

    //Enables the bedroom environment.
    void EnableBedroomScene()
    {
        BedroomScene.transform.gameObject.SetActive(true);
        // The profile stays assigned after DisableBedroomScene, since that method only deactivates
        // the object.
        MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = bedroomPP;
    }

    //Enables the coronation environment. Also sets post-processing properly.
    void EnableCoronationScene()
    {
        CoronationScene.transform.gameObject.SetActive(true);
        MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = coronationPP;
    }

    //Enables all branch scene datas.
    void EnableFranScene()
    {
        // Also reactivates ForestScene, which DisableForestScene turned off earlier in the
        // sequence; DisableFranScene hides both again.
        ForestScene.transform.gameObject.SetActive(true);
        FranScene.transform.gameObject.SetActive(true);
    }
    // Disables all branch scene datas.
    void DisableFranScene()
    {
        ForestScene.transform.gameObject.SetActive(false);
        FranScene.transform.gameObject.SetActive(false);
    }

    // Disables all NPCs.
    void DisableAllNPCs()
    {
        MainScr.ResetAllNPCS();
    }

    //Manages cutscene steps and actions using a switch-case.
    void MainCutsceneSequence()
    {
        //Checks for cutscene skipping.
        if (active)
        {
            // Skip checking runs every tick while active, independently of the one-shot guard
            // below.
            CheckSkip();
        }

        // Starts once step is positive. checks[0] is set after init, so the sequence is pushed on
        // a single tick; without it, every FixedUpdate would push another full copy.
        if (step > 0 && !checks[0])
        {
            DialogueManager dm = main.GetComponent<DialogueManager>();
            Vector3 vpos = new Vector3(0, 0, 0);
            // ManageStep is pushed with 1 as the first entry and with 0 near the last, so the two
            // calls bracket the whole sequence.
            dm.push(new DialogueFunction(ManageStep, 1));
            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));

            dm.push(new DialogueFunction(MusicFade));

            dm.push(new DialogueWait(180));
            dm.push(new DialogueFunction(EnableBedroomScene));
            dm.push(new DialogueFunction(DisableForestScene));
            dm.push(new DialogueFunction(DisableAllNPCs));
            // Minoria is activated, placed at AmeliaPos, set to Idle and given facing 1; Camphor
            // is placed at CamphorPos with facing -1. The player is then moved to PlayerPosRef and
            // faced right before the FadeOut.
            dm.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));
            dm.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, AmeliaPos.transform.position));
            dm.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Idle"));
            dm.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, 1));
            dm.push(new DialogueActivateObject(MainScr.NPCCamphorObj));
            dm.push(new DialoguePositionObject(MainScr.NPCCamphorObj, CamphorPos.transform.position));
            dm.push(new DialogueAnimPlay(MainScr.NPCCamphorObj.GetComponent<Animator>(), "Idle"));
            dm.push(new DialogueNPCFacing(MainScr.NPCCamphorObj, -1));
            dm.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
            dm.push(new DialogueFunction(PlayerFaceRight));
            dm.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
            dm.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));

            dm.push(new DialogueActivateObject(BlackBG));
            dm.push(new DialogueFunction(CameraZoom, 3.25f, 5f));

            dm.push(new DialogueWait(420));
            dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
            dm.push(new DialogueTextCutscene(MainScr.GetString("endb_dia01"), 180, true, 1));
            dm.push(new DialogueWait(120));

            // BlackBG is removed only after FadeInInstant, so the camera switches below are set up
            // under that instant fade before the slow FadeOut.
            dm.push(new DialogueFunction(FadeInInstant));
            dm.push(new DialogueDeactivateObject(BlackBG));

            dm.push(new DialogueCamFollow(camPos));
            dm.push(new DialogueWait(1));
            // The camera follows camPos for a one-unit wait and then switches to camPos2 with
            // 0.75.
            dm.push(new DialogueCamFollow(camPos2, 0.75f));

            dm.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));

            dm.push(new DialogueWait(120));
            dm.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            // Each spoken line pairs DialogueAnimMouth on the speaker with a DialogueTextWait
            // anchored to that speaker. Camphor's text uses offset (0, 2) and Minoria's uses (0,
            // 2.5).
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia02"), MainScr.NPCCamphorObj, new Vector2(0, 2), 160, true, true, true));
            dm.push(new DialogueWait(60));

            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia03"), MainScr.NPCCamphorObj, new Vector2(0, 2), 60, true, true, true));

            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia04"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160, true, true, true));
            dm.push(new DialogueWait(60));


            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia05"), MainScr.NPCCamphorObj, new Vector2(0, 2), 60, true, true, true));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia06"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160, true, true, true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia07"), MainScr.NPCCamphorObj, new Vector2(0, 2), 160, true, true, true));

            // Camphor turns to facing 1 and back to -1 with a wait of 60 after each turn, before
            // her next line.
            dm.push(new DialogueNPCFacing(MainScr.NPCCamphorObj, 1));
            dm.push(new DialogueWait(60));
            dm.push(new DialogueNPCFacing(MainScr.NPCCamphorObj, -1));
            dm.push(new DialogueWait(60));

            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia08"), MainScr.NPCCamphorObj, new Vector2(0, 2), 160, true, true, true));

            dm.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1));
            dm.push(new DialogueWait(30));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia09"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160, true, true, true));

            dm.push(new DialogueWait(60));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia10"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160, true, true, true));

            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia11"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160, true, true, true));

            dm.push(new DialogueWait(60));

            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueTextWait(MainScr.GetString("endb_dia12"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160, true, true, true));
            dm.push(new DialogueWait(60));
            // The bedroom section closes under a FadeIn and BlackBG. Both NPCs are then hidden,
            // the Fran scene is shown and the bedroom is hidden before the next camera zoom.
            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dm.push(new DialogueWait(180));
            dm.push(new DialogueActivateObject(BlackBG));
            dm.push(new DialogueFunction(FadeOutInstant));
            dm.push(new DialogueFunction(MusicFade));
            dm.push(new DialogueDeactivateObject(MainScr.NPCMinoriaObj));
            dm.push(new DialogueDeactivateObject(MainScr.NPCCamphorObj));
            dm.push(new DialogueFunction(EnableFranScene));
            dm.push(new DialogueFunction(DisableBedroomScene));
            dm.push(new DialogueFunction(CameraZoom, 4.5f, 5f));
            dm.push(new DialogueWait(360));
            dm.push(new DialogueTextCutscene(MainScr.GetString("endb_dia13"), 180, true, 0));
            dm.push(new DialogueTextCutscene(MainScr.GetString("endb_dia14"), 180, true, 1));
            dm.push(new DialogueTextCutscene(MainScr.GetString("endb_dia15"), 180, true, 1));
            dm.push(new DialogueWait(60));
            dm.push(new DialogueTextCutscene(MainScr.GetString("endb_dia16"), 180, true, 1));
            dm.push(new DialogueTextCutscene(MainScr.GetString("endb_dia17"), 180, true, 1));
            dm.push(new DialogueWait(60));
            dm.push(new DialogueTextCutscene(MainScr.GetString("endb_dia18"), 180, true, 0));
            // After the closing text, BlackBG is removed while a very slow FadeOut runs. The 600
            // wait comes before the very slow FadeIn that ends this section.
            dm.push(new DialogueFunction(FadeInInstant));
            dm.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdVerySlow));
            dm.push(new DialogueDeactivateObject(BlackBG));
            dm.push(new DialogueWait(600));
            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdVerySlow));
            dm.push(new DialogueWait(420));
            dm.push(new DialogueFunction(FadeOutInstant));
            dm.push(new DialogueActivateObject(BlackBG));
            // The final section hides the forest and Fran scene behind BlackBG, then calls
            // MusicControlNoLoop with 30 and waits 150 before Credits.
            dm.push(new DialogueFunction(DisableFranScene));
            dm.push(new DialogueFunction(MusicControlNoLoop, 30));

            dm.push(new DialogueWait(150));

            // Credits only sets StaffRoll.active; FranScenePS is activated right after it.
            dm.push(new DialogueFunction(Credits));
            dm.push(new DialogueActivateObject(FranScenePS));
            dm.push(new DialogueFunction(ManageStep, 0));
            dm.push(new DialogueWait(5, true));
            // Starts the pushed sequence; until then none of the entries above take effect.
            dm.init();
            checks[0] = true;
        }
        // step is not assigned anywhere in this class. Once it passes 30, cutsceneOver is set a
        // single time through checks[5].
        if (step > 30 && !checks[5])
        {
            cutsceneOver = true;
            checks[5] = true;
        }
    }

    //Misc. cleanup after the cutscene sequence ends.
    void PostCutsceneSequence()
    {
        if (cutsceneOver)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this grows by 60
            // per second. With a 0.02 step it adds 1.2 per tick and passes 120 after about 101
            // ticks.
            endCutsceneStep += 60 * Time.deltaTime;
        }
        if (endCutsceneStep > 120)
        {
            // Destroy takes effect later, so this block may run on more than one tick; further
            // calls find ACH7 already unlocked and return without saving again.
            MainScr.achievementManager.SetAchievement("ACH7");
            MainScr.ResetAllNPCS();
            Destroy(gameObject);
        }
    }

    //Update function that calls the cutscene logic.
    void FixedUpdate()
    {
        //Goes through the cutsceene sequence.
        MainCutsceneSequence();
        // Runs after the sequence step on the same tick, so a cutsceneOver set just above starts
        // the counter at once.
        PostCutsceneSequence();
    }
}
