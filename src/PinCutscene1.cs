/*
 * Stages and plays a scripted conversation between Pin, Fran and the player, then hands control
 * back to normal play. Awake removes the object when event 93 is already 1 or event 82 is still 0,
 * and Start places Pin at PinPosRef. Each FixedUpdate calls MainCutsceneSequence and then
 * PostCutsceneSequence. The first fills the DialogueManager queue once step rises above 0, and
 * calls EndCutscene once step passes 30. The second counts up after cutsceneOver and, once the
 * count passes 120, restores the camera, HUD and black screen, sets flag 93 and destroys the
 * object.
 */
using UnityEngine;

public class PinCutscene1 : BaseCutscene
{
    public GameObject CameraPos;
    public GameObject PlayerPosRef;
    public GameObject FranPosRef;
    public GameObject PinPosRef;

    public AudioClip[] sounds;
    AudioSource audioSource;

    void Awake()
    {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();

        // Sized to 32 entries, of which this file reads only index 0 (queue already built) and
        // index 5 (EndCutscene already called).
        checks = new bool[32];

        audioSource = GetComponent<AudioSource>();

        // Index 93 is the same number passed to GameData.SetFlag when this cutscene finishes, so a
        // save holding 1 there removes the object at load; index 82 still at 0 removes it as well.
        if (GameData.current.MomoEvent[93] == 1 || GameData.current.MomoEvent[82] == 0)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        //pos npcs
        if (GameData.current.MomoEvent[94] == 0)
        {
            // Pin is shown only here, because the queue activates and places Fran but never Pin.
            // With event 94 at 1, Pin keeps whatever active state it already has. This relies on
            // MainScr.NPCPinObj having been assigned, which PinNPCProperties.Start does.
            MainScr.NPCPinObj.gameObject.SetActive(true);
            MainScr.NPCPinObj.transform.position = PinPosRef.transform.position;
        }
    }

    void MainCutsceneSequence()
    {
        if (active)
        {
            CheckSkip();
        }

        // Without the checks[0] guard this block would run on every fixed step where step is above
        // 0, queuing the whole conversation again each time.
        if (step > 0 && !checks[0])
        {
            DialogueManager d = main.GetComponent<DialogueManager>();
            // The queue opens with ManageStep(1) and closes with ManageStep(0), so the
            // conversation sits between these two step changes.
            d.push(new DialogueFunction(ManageStep, 1));
            d.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            // Three 70-unit waits, 210 in all, come after the fade call and before any of the
            // staging entries below move Fran, Pin, the player or the camera.
            d.push(new DialogueWait(70));
            d.push(new DialogueWait(70));
            d.push(new DialogueWait(70));
            // The camera is pointed at CameraPos here; PostCutsceneSequence later sets the follow
            // target back to the player.
            d.push(new DialogueCamFollow(CameraPos));
            d.push(new DialogueActivateObject(MainScr.NPCFranObj.gameObject));
            d.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPosRef.transform.position));
            d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "BattleIdle"));
            d.push(new DialogueAnimPlay(MainScr.NPCPinObj.GetComponent<Animator>(), "Idle"));
            d.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
            d.push(new DialogueFunction(PlayerFaceRight));
            d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
            d.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
            d.push(new DialogueNPCFacing(MainScr.NPCPinObj, -1));
            // This cutscene passes 3.0 as the first CameraZoom argument where PinCutscene2 and
            // PinCutscene3 pass 2.25; the 5.0 is shared.
            d.push(new DialogueFunction(CameraZoom, 3.0F, 5.0F));

            d.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            // Pushed after the staging and the fade-out call, so it is reached only once every
            // positioning entry above has been passed.
            d.push(new DialogueFunction(AllowSkipTrue));

            d.push(new DialogueWait(20));
            d.push(new DialogueWait(70));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia01"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia02"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            // The three option strings map by position to the branch indices 0, 1 and 2 used in
            // the q1.push calls below; only branch 0 sets a voice before its reply.
            DialogueQuestion q1 = new DialogueQuestion(MainScr.GetString("pin_dia03"), new string[] { MainScr.GetString("pin_dia03_1"), MainScr.GetString("pin_dia03_2"), MainScr.GetString("pin_dia03_3") }, MainScr.NPCPinObj);
            d.push(q1);
            q1.push(0, new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            q1.push(0, new DialogueAnimMouth(MainScr.NPCPinObj));
            q1.push(0, new DialogueText(MainScr.GetString("pin_dia03_1_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            q1.push(1, new DialogueAnimMouth(MainScr.NPCPinObj));
            q1.push(1, new DialogueText(MainScr.GetString("pin_dia03_2_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            q1.push(2, new DialogueAnimMouth(MainScr.NPCPinObj));
            q1.push(2, new DialogueText(MainScr.GetString("pin_dia03_3_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            // Pushed to d rather than to q1, so these lines are not tied to any option.
            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia04"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia05"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia06"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia07"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia08"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            // A 60-unit pause, then the player turns left for Fran's pin_dia09 line and turns back
            // right after a further 120-unit pause.
            d.push(new DialogueWait(60));
            d.push(new DialogueFunction(PlayerFaceLeft));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia09"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueWait(120));
            d.push(new DialogueFunction(PlayerFaceRight));

            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia10"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            // Two options this time: branch 0 carries two reply lines (pin_dia11_1_1 and
            // pin_dia11_1_2), branch 1 a single one.
            DialogueQuestion q2 = new DialogueQuestion(MainScr.GetString("pin_dia11"), new string[] { MainScr.GetString("pin_dia11_1"), MainScr.GetString("pin_dia11_2") }, MainScr.NPCPinObj);
            d.push(q2);
            q2.push(0, new DialogueAnimMouth(MainScr.NPCPinObj));
            q2.push(0, new DialogueText(MainScr.GetString("pin_dia11_1_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            q2.push(0, new DialogueAnimMouth(MainScr.NPCPinObj));
            q2.push(0, new DialogueText(MainScr.GetString("pin_dia11_1_2"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            q2.push(1, new DialogueAnimMouth(MainScr.NPCPinObj));
            q2.push(1, new DialogueText(MainScr.GetString("pin_dia11_2_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia12"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            // The closing ManageStep(0) and the 5-unit wait end the queue, and init is called only
            // after the last entry is in.
            d.push(new DialogueFunction(ManageStep, 0));
            d.push(new DialogueWait(5, true));
            d.init();

            checks[0] = true;
        }

        // The checks[5] guard stops EndCutscene from being called again on later fixed steps where
        // step is still above 30.
        if (step > 30 && !checks[5])
        {
            EndCutscene();
            checks[5] = true;

        }
    }

    void PostCutsceneSequence()
    {
        if (cutsceneOver)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this adds 60 per
            // second of fixed time. At a 0.02 s step it adds 1.2 per call and passes 120 after
            // about 100 calls, roughly two seconds.
            endCutsceneStep = endCutsceneStep + (60 * Time.deltaTime);
        }

        // Each reset below writes shared static or singleton state; leaving one out keeps the
        // cutscene's setting in place for normal play.
        if (endCutsceneStep > 120)
        {
            //return black screen to normal fading
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;
            CutsceneLetterBox.active = false;

            //return camera back to player
            MainScr.CameraScript2D.ResetCamera();
            // ResetCamera runs before the follow target is set back to the player, replacing the
            // DialogueCamFollow(CameraPos) set in the queue.
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            PlayerFaceRight();

            // Fran, who was activated and placed by the queue, is handed to
            // FranNPCProperties.ResetToOOB.
            MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
            MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            MainScr.sys_cutscene = 0;
            // This is the value Awake tests, written just before the object is destroyed.
            GameData.SetFlag(93, 1);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Running on the fixed timestep is what makes the 60 * Time.deltaTime counter advance at a
    /// steady rate.
    /// </summary>
    void FixedUpdate()
    {
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
