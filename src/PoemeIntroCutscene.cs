/*
 * Plays the forest scene with the Poeme, Fran and Minoria NPCs and then hands control to the Poeme
 * boss fight. FixedUpdate drives two stages on every fixed step. MainCutsceneSequence queues the
 * whole scene on the DialogueManager once, and calls EndCutscene once step passes 30.
 * PostCutsceneSequence waits about two seconds after cutsceneOver, then places the player and
 * Minoria for battle, releases the boss and destroys this object. Awake removes the object at once
 * when save event 99 is already 1.
 */
using UnityEngine;

public class PoemeIntroCutscene : BaseCutscene
{
    [Header("PoemeIntroCutscene")]
    public GameObject camPos;
    public GameObject camPos2;
    public GameObject camPos3;
    public GameObject camPos4;
    public GameObject camPos5;

    public GameObject PlayerPos;
    public GameObject FranPos;
    public GameObject PoemePos;
    public GameObject AmeliaPos;
    public GameObject AmeliaPosBattle;
    public GameObject PlayerBattlePos;
    /// <summary>
    /// Must carry both a PoemeBehaviour and a CommonEnemy component, since both are read when the
    /// fight starts.
    /// </summary>
    public GameObject BossObj;

    public AudioClip[] sounds;
    AudioSource audioSource;
    /// <summary>
    /// checks holds one-shot flags for the sequence; only indices 0 and 5 are used here.
    /// </summary>
    void Awake()
    {
        main = MainScr.MainObj;
        checks = new bool[16];

        audioSource = GetComponent<AudioSource>();
        // PostCreditsCutscene.UnloadScene sets event 99 to 1, so from then on this cutscene
        // removes itself before any of its steps run.
        if (GameData.current.MomoEvent[99] == 1)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Calls ResetToOOB on the Minoria NPC before the queued steps activate and reposition it.
        MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ResetToOOB();
    }

    void MainCutsceneSequence()
    {
        // Skip input is checked only while the cutscene is active; the queued AllowSkipTrue step
        // enables skipping later.
        if (active) CheckSkip();

        // checks[0] guards this block, so the dialogue queue is built a single time even though
        // this method runs every fixed step.
        if (step > 0f && !checks[0])
        { // cutscene start
            DialogueManager dm = main.GetComponent<DialogueManager>();
            Vector3 v0 = new Vector3(0f, 0f, 0f);
            // The queue opens with ManageStep(1) and closes with ManageStep(0); init starts it
            // only after every item has been pushed.
            dm.push(new DialogueFunction(new System.Action<int>(ManageStep), 1));
            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dm.push(new DialogueFunction(MusicFade));
            dm.push(new DialogueWait(70));
            dm.push(new DialogueWait(70));
            dm.push(new DialogueWait(70));
            // The NPCs and the player are activated, placed and posed between the FadeIn and
            // FadeOut steps of the black screen.
            dm.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));
            dm.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, AmeliaPos.transform.position));
            dm.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaForest", -1, 0f));
            dm.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, 1));
            dm.push(new DialogueActivateObject(MainScr.NPCFranObj));
            dm.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPos.transform.position));
            dm.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle", -1, 0f));
            dm.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
            dm.push(new DialogueActivateObject(MainScr.NPCPoemeObj));
            dm.push(new DialoguePositionObject(MainScr.NPCPoemeObj, PoemePos.transform.position));
            dm.push(new DialogueAnimPlay(MainScr.NPCPoemeObj.GetComponent<Animator>(), "PoemeForest1", -1, 0f));
            dm.push(new DialogueNPCFacing(MainScr.NPCPoemeObj, 1));
            // The player is only positioned and turned; unlike the NPCs, it is not activated here.
            dm.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPos.transform.position));
            dm.push(new DialogueFunction(PlayerFaceRight));
            dm.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1, 0f));
            dm.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            // Skipping becomes possible only from this point, after every actor has been placed.
            dm.push(new DialogueFunction(AllowSkipTrue));
            dm.push(new DialoguePlaySound(audioSource, sounds[0]));
            dm.push(new DialogueFunction(new System.Action<float, float>(CameraZoom), 2.85f, 5));
            dm.push(new DialogueCamFollow(camPos2));
            dm.push(new DialogueWait(1));
            dm.push(new DialogueFunction(new System.Action<float, float>(CameraZoom), 2.5f, 0.001f));
            dm.push(new DialogueWait(120));
            dm.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dm.push(new DialogueAnimMouth(MainScr.NPCPoemeObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia01"), MainScr.NPCPoemeObj, new Vector2(0, 1.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia02"), MainScr.NPCMinoriaObj, new Vector2(0, 1.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia03"), MainScr.NPCMinoriaObj, new Vector2(0, 1.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCPoemeObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia04"), MainScr.NPCPoemeObj, new Vector2(0, 1.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCPoemeObj));
            dm.push(new DialogueTextWait(MainScr.GetString("forest_dia05"), MainScr.NPCPoemeObj, new Vector2(0, 1.5f), 50, true));
            dm.push(new DialogueFunction(new System.Action<float, float>(CameraZoom), 2.25f, 0.1f));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia06"), MainScr.NPCMinoriaObj, new Vector2(0, 1.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia07"), MainScr.NPCMinoriaObj, new Vector2(0, 1.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia08"), MainScr.NPCMinoriaObj, new Vector2(0, 1.5f), true));
            // After a 90-step pause both NPCs switch to their second forest animations, then the
            // camera widens to 4.5 and follows camPos3.
            dm.push(new DialogueWait(90));
            dm.push(new DialogueAnimPlay(MainScr.NPCPoemeObj.GetComponent<Animator>(), "PoemeForest2", -1, 0f));
            dm.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaForest2", -1, 0f));
            dm.push(new DialogueWait(45));
            dm.push(new DialogueFunction(new System.Action<float, float>(CameraZoom), 4.5f, 0.1f));
            dm.push(new DialogueCamFollowExt(camPos3, 13, 0.75f));
            dm.push(new DialogueWait(150));
            dm.push(new DialogueAnimMouth(MainScr.NPCPoemeObj));
            dm.push(new DialogueText(MainScr.GetString("forest_dia09"), MainScr.NPCPoemeObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueFunction(new System.Action<int>(ManageStep), 0));
            dm.push(new DialogueWait(5, true));
            dm.init();
            checks[0] = true;
        }

        // EndCutscene fires once step passes 30; checks[5] stops it from repeating.
        if (step > 30f && !checks[5])
        {
            EndCutscene();
            checks[5] = true;
        }
    }
    protected override void PostCutsceneSequence()
    {
        // endCutsceneStep gains 60 units per second of game time, so 120 is passed about two
        // seconds after cutsceneOver; with a 0.02 s fixed step it gains 1.2 per call and exceeds
        // 120 on the 101st call.
        if (cutsceneOver) endCutsceneStep += 60f * Time.deltaTime;

        if (endCutsceneStep > 120f)
        {
            // Restores the slow fade speed and clears the black screen and the letterbox before
            // play resumes.
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;
            CutsceneLetterBox.active = false;
            MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
            MainScr.NPCPoemeObj.GetComponent<PoemeNPCProperties>().ResetToOOB();
            // Minoria stays in the scene at AmeliaPosBattle in the MinoriaDown2 pose, while the
            // Fran and Poeme NPCs are reset.
            MainScr.NPCMinoriaObj.transform.position = AmeliaPosBattle.transform.position;
            MainScr.NPCMinoriaObj.GetComponent<Animator>().Play("MinoriaDown2", -1, 0f);
            MainScr.CameraScript2D.ResetCamera();
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            // The player takes only x and y from PlayerBattlePos and keeps its own z.
            MainScr.PlayerObj.transform.position = new Vector3(PlayerBattlePos.transform.position.x, PlayerBattlePos.transform.position.y, MainScr.PlayerObj.transform.position.z);
            MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            // Turning the HUD back on and setting sys_cutscene to 0 return the game to normal
            // play.
            MainScr.sys_cutscene = 0;
            PlayerFaceRight();
            // The boss is activated, starts its idle animation, and has its AI unpaused, alerted
            // and made damageable.
            BossObj.SetActive(true);
            BossObj.GetComponent<PoemeBehaviour>().anim.Play("Idle (1)", -1, 0f);
            BossObj.GetComponent<CommonEnemy>().pause_ai = false;
            BossObj.GetComponent<CommonEnemy>().alert = true;
            BossObj.GetComponent<CommonEnemy>().invincible = false;
            // Destroying the object is what stops this block; endCutsceneStep stays above 120, so
            // it would otherwise run again on every fixed step.
            Destroy(gameObject);
        }
    }
    void FixedUpdate()
    {
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
