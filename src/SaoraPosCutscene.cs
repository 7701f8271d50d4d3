/*
 * Plays a scripted scene with Pin and Fran, then sends the player to the CellarE map. On the first
 * FixedUpdate where the inherited step is above zero, MainCutsceneSequence fills the
 * DialogueManager queue once with the whole scene: setup, dialogue, camera moves, poison and blur
 * beats, and the player fainting. The queued functions are callbacks into this class and
 * BaseCutscene. Once step passes 30 the cutscene is ended. PostCutsceneSequence then counts up,
 * and at 120 it restores light, camera and NPCs, starts the fade, warps and destroys this object.
 * FixedUpdate runs blur, the main sequence and the post sequence in that order every tick.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class SaoraPosCutscene : BaseCutscene
{
    [Header("SaoraPosCutscene Cut Specifics")]
    public GameObject[] Bakmen;
    public AudioClip[] sfx;
    public AudioClip PoisonSFX;
    public GameObject CamPos1, CamPos2, CamPos3, SemillaCutPos, FranCutPos, PinCutPos;
    public ParticleSystem PoisonParticleFX;
    public AudioSource source;

    private void Awake()
    {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        // One-shot flags for the sequence. This class reads index 0, which guards the one-time
        // queue build, and index 5, which guards EndCutscene.
        checks = new bool[16];
        source = GetComponent<AudioSource>();
        // The blur component on the main camera, which the queued ActivateBlur calls use for the
        // poison pulses.
        BlurFX = MainScr.MainCameraObj.GetComponent<BlurOptimized>();
    }

    /// <summary>
    /// Loads the cellar at a fixed spawn point. The static DebugMapSelector fields must be set
    /// before LoadMap runs, because they are what it loads. Velocities are cleared and the player's
    /// position is locked first, so the player cannot drift while the map loads.
    /// </summary>
    private void WarpToCellar()
    {
        DebugMapSelector.debugOption = false;
        DebugMapSelector.sc_load_name = "CellarE";
        DebugMapSelector.spawn_pos = new Vector3(163.3317f, -125.92f, -100.0f);
        p3d.ClearVelocities(true);
        p3d.LockedPosition = true;
        MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();
        MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
    }

    public void SetLight2()
    {
        // Overrides the global character light direction read by shaders as _CharLightVector. It
        // stays until ResetLight restores it through MainScr.
        Shader.SetGlobalVector("_CharLightVector", new Vector4(2.0f, 0.5f, -2.0f, 0.0f));
    }

    public void ResetLight()
    {
        MainScr.ResetLight();
    }

    public void PoisonFX()
    {
        // Sound and particles fire together. Each use in the queue is followed by a blur pulse
        // from 3.0 back to 0.0.
        MainScr.audioHandler.PlayOneShot(source, PoisonSFX);
        PoisonParticleFX.Play();
    }

    public void DeactivateBakmen()
    {
        // Null slots are skipped, so an unassigned or destroyed entry in Bakmen does not throw.
        for (int i = 0; i < Bakmen.Length; i++)
        {
            if (Bakmen[i] != null)
            {
                Bakmen[i].transform.gameObject.SetActive(false);
            }
        }
    }

    private void MainCutsceneSequence()
    {
        // Skip input is only checked while the cutscene is active. Skipping is further limited by
        // the queued AllowSkipTrue and AllowSkipFalse calls.
        if (active)
            CheckSkip();

        // Entries run in the order they are pushed, and nothing plays until init() is called
        // below. The queue opens with ManageStep(1) and closes with ManageStep(0).
        if (step > 0.0f && !checks[0])
        {
            DialogueManager dialogue = main.GetComponent<DialogueManager>();
            dialogue.push(new DialogueFunction(ManageStep, 1));
            dialogue.push(new DialogueFunction(MusicFade));
            dialogue.push(new DialogueWait(180));
            dialogue.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            // Bakmen are hidden, and Pin, Fran and the player are positioned and set to idle,
            // between this FadeIn and the FadeOut that follows. The repositioning therefore
            // happens under the black-screen transition.
            dialogue.push(new DialogueWait(390));
            dialogue.push(new DialogueFunction(DeactivateBakmen));
            dialogue.push(new DialogueFunction(CameraQuadrant, 0)); dialogue.push(new DialogueActivateObject(MainScr.NPCPinObj));
            dialogue.push(new DialoguePositionObject(MainScr.NPCPinObj, PinCutPos.transform.position));
            dialogue.push(new DialogueAnimPlay(MainScr.NPCPinObj.GetComponent<Animator>(), "Idle"));
            dialogue.push(new DialoguePositionObject(MainScr.PlayerObj, SemillaCutPos.transform.position));
            dialogue.push(new DialogueActivateObject(MainScr.NPCFranObj));
            dialogue.push(new DialoguePositionObject(MainScr.NPCFranObj, FranCutPos.transform.position));
            dialogue.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1.0f));
            dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
            dialogue.push(new DialogueFunction(PlayerFaceLeft));
            dialogue.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
            dialogue.push(new DialogueCamFollow(CamPos1));
            dialogue.push(new DialogueFunction(CameraZoom, 3.0f, 5.0f));
            dialogue.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            // Skipping is only enabled once setup is finished. It stays enabled until
            // AllowSkipFalse before Pin's closing lines.
            dialogue.push(new DialogueFunction(AllowSkipTrue));
            dialogue.push(new DialogueWait(100));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia25"), MainScr.NPCFranObj));
            dialogue.push(new DialogueFunction(PlayerFaceLeft));
            dialogue.push(new DialogueWait(90));
            // The camera moves to CamPos2 for the Pin exchange. Fran's facing is flipped to -1 so
            // she turns toward Pin, and it is set back to 1 when the camera returns to CamPos1.
            dialogue.push(new DialogueCamFollowExt(CamPos2, 13.0f, 0.75f));
            dialogue.push(new DialogueNPCFacing(MainScr.NPCFranObj, -1.0f));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia26"), MainScr.NPCPinObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia26b"), MainScr.NPCFranObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia27"), MainScr.NPCPinObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia28"), MainScr.NPCPinObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia28b"), MainScr.NPCFranObj));
            // A short fade in and out with medium speed splits the conversation into two parts.
            dialogue.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdMedium));
            dialogue.push(new DialogueWait(200));
            dialogue.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdMedium));
            dialogue.push(new DialogueWait(75));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia90"), MainScr.NPCPinObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia91"), MainScr.NPCFranObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia92"), MainScr.NPCPinObj));
            dialogue.push(new DialogueWait(25));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia93"), MainScr.NPCFranObj));
            dialogue.push(new DialogueWait(25));
            dialogue.push(new DialogueCamFollowExt(CamPos1, 13.0f, 0.75f));
            dialogue.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1.0f));
            dialogue.push(new DialogueWait(75));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia29"), MainScr.NPCFranObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia30"), MainScr.NPCFranObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            // First poison beat: effect, a blur to 3.0 and back over two 15-unit waits, then
            // Fran's first cough. The same pattern repeats for the second cough, with the player's
            // faint queued 30 units later.
            dialogue.push(new DialogueFunction(PoisonFX));
            dialogue.push(new DialogueFunction(ActivateBlur, 3.0f, 0.5f));
            dialogue.push(new DialogueWait(15));
            dialogue.push(new DialogueFunction(ActivateBlur, 0.0f, 0.5f));
            dialogue.push(new DialogueWait(15));
            dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "FranCough1"));
            dialogue.push(new DialogueTextWait(MainScr.GetString("pin_dia31"), MainScr.NPCFranObj, new Vector2(0.0f, 2.5f), 220.0f, true, true, true));
            dialogue.push(new DialogueFunction(PoisonFX));
            dialogue.push(new DialogueFunction(ActivateBlur, 3.0f, 0.5f));
            dialogue.push(new DialogueWait(15));
            dialogue.push(new DialogueFunction(ActivateBlur, 0.0f, 0.5f));
            dialogue.push(new DialogueWait(15));
            dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "FranCough2"));
            dialogue.push(new DialogueFunction(MusicControl, 5));
            dialogue.push(new DialogueWait(30));
            dialogue.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerFaint"));
            dialogue.push(new DialogueTextWait(MainScr.GetString("pin_dia31b"), MainScr.NPCFranObj, new Vector2(0.0f, 2.5f), 160.0f, true, true, true));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "FranCough3"));
            dialogue.push(new DialogueWait(180));
            dialogue.push(new DialogueCamFollowExt(CamPos2, 13.0f, 0.75f));
            dialogue.push(new DialogueWait(120));
            // Skip is disabled here, so Pin's final lines and the closing fade always play.
            dialogue.push(new DialogueFunction(AllowSkipFalse));
            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia33"), MainScr.NPCPinObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia34"), MainScr.NPCPinObj));
            dialogue.push(new DialogueWait(60));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueText(MainScr.GetString("pin_dia35"), MainScr.NPCPinObj));
            dialogue.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            dialogue.push(new DialogueTextWait(MainScr.GetString("pin_dia36"), MainScr.NPCPinObj, new Vector2(0.0f, 2.5f), 120.0f, true, true, true));
            dialogue.push(new DialogueWait(60));
            dialogue.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dialogue.push(new DialogueWait(60));
            dialogue.push(new DialogueFunction(MusicFade));
            dialogue.push(new DialogueWait(120));
            // ManageStep(0) closes the queue after the music fade, and a final short wait follows.
            dialogue.push(new DialogueFunction(ManageStep, 0));
            dialogue.push(new DialogueWait(5, true));
            
            // Starts playback. checks[0] is set right after, so later ticks with step > 0 do not
            // queue the scene again.
            dialogue.init();

            checks[0] = true;
        }

        // EndCutscene is called only once, the first time the inherited step exceeds 30.
        if (step > 30.0f && !checks[5])
        {
            EndCutscene();
            checks[5] = true;
        }
    }

    /// <summary>
    /// Finishes the cutscene once EndCutscene has set cutsceneOver.
    /// </summary>
    protected override void PostCutsceneSequence()
    {
        // Advances 60 per second of frame time. With a 0.02 s fixed step that is 1.2 per tick, so
        // the threshold of 120 is passed after 100 ticks, about 2 s.
        if (cutsceneOver)
            endCutsceneStep += 60.0f * Time.deltaTime;

        // End!
        if (endCutsceneStep > 120.0f)
        {
            // Light, letterbox, camera target, player facing and NPCs are restored before the
            // warp, so the loaded map starts from the normal game state.
            ResetLight();
            CutsceneLetterBox.active = false;
            MainScr.CameraScript2D.ResetCamera();
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            PlayerFaceRight();
            MainScr.ResetAllNPCS();
            // Fade speed is set before the fade flag is raised, so the transition into the map
            // loading uses speed 1.0.
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 1.0f;
            CutsceneBlackScreen.fade = true;
            WarpToCellar();
            // Destroying this object stops FixedUpdate, so this end block runs only once.
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        // Blur is updated before the sequence, so blur values set by queued functions are applied
        // on the following tick.
        BlurUpdate();
        MainCutsceneSequence();
        PostCutsceneSequence();
    }

}
