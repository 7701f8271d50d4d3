/*
 * Plays a third Pin and Fran conversation, then restores normal play and records flag 170. Awake
 * only caches references and allocates checks, and nothing in this class removes the object early.
 * FixedUpdate runs MainCutsceneSequence, which queues the whole conversation once when step rises
 * above 0 and calls EndCutscene once when step passes 30. It then runs PostCutsceneSequence, which
 * counts up after cutsceneOver and, past 120, restores screen, camera and HUD, sets flag 170 and
 * destroys the object. One of Pin's lines is chosen from event 81 at the moment the queue is
 * built.
 */
using UnityEngine;

public class PinCutscene3 : BaseCutscene
{
    public GameObject PlayerPosRef;
    public GameObject FranPosRef;
    public GameObject PinPosRef;

    void Awake()
    {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();

        // This file reads only index 0 (queue built) and index 5 (EndCutscene called).
        checks = new bool[32];
    }

    void MainCutsceneSequence()
    {
        if (active)
        {
            CheckSkip();
        }

        // Without the checks[0] guard the conversation would be queued again on every fixed step
        // where step is above 0.
        if (step > 0 && !checks[0])
        {
            DialogueManager d = main.GetComponent<DialogueManager>();

            d.push(new DialogueFunction(ManageStep, 1));
            d.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            d.push(new DialogueWait(70));
            d.push(new DialogueWait(70));
            d.push(new DialogueWait(70));
            // Both NPCs are activated and placed by the queue itself, so this cutscene does not
            // depend on any earlier Start positioning.
            d.push(new DialogueActivateObject(MainScr.NPCPinObj.gameObject));
            d.push(new DialoguePositionObject(MainScr.NPCPinObj, PinPosRef.transform.position));
            d.push(new DialogueActivateObject(MainScr.NPCFranObj.gameObject));
            d.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPosRef.transform.position));
            d.push(new DialogueAnimPlay(MainScr.NPCPinObj.GetComponent<Animator>(), "Idle"));
            d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
            d.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
            d.push(new DialogueFunction(PlayerFaceRight));
            d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
            d.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
            d.push(new DialogueNPCFacing(MainScr.NPCPinObj, -1));
            d.push(new DialogueFunction(CameraZoom, 2.25F, 5.0F));

            d.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            d.push(new DialogueFunction(AllowSkipTrue));
            // A single 90-unit wait stands where the other two Pin cutscenes push a 20 and a 70
            // wait after AllowSkipTrue.
            d.push(new DialogueWait(90));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia40"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia41"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia42"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia43"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia44"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            // Another 90-unit pause splits Pin's run of lines here, and a third comes before
            // pin_dia50.
            d.push(new DialogueWait(90));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia45"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia46"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia47"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            // Event 81 is read when the queue is built: 0 queues pin_dia47c and any other value
            // queues pin_dia47b. Both branches push only a mouth entry and a text entry.
            if (GameData.current.MomoEvent[81] == 0)
            {
                d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
                d.push(new DialogueText(MainScr.GetString("pin_dia47c"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            }
            else
            {
                d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
                d.push(new DialogueText(MainScr.GetString("pin_dia47b"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            }


            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia48"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia49"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueWait(90));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia50"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia51"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia52"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia53"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            // ManageStep(0) and the 5-unit wait close the queue; init follows the last push.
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
            // Advances 60 per second of fixed time, because Time.deltaTime inside FixedUpdate is
            // the fixed timestep.
            endCutsceneStep = endCutsceneStep + (60 * Time.deltaTime);
        }

        if (endCutsceneStep > 120)
        {
            //return black screen to normal fading
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;
            CutsceneLetterBox.active = false;


            //return camera back to player
            MainScr.CameraScript2D.ResetCamera();
            // Set after ResetCamera so that the camera follows the player again.
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            PlayerFaceRight();

            // Fran was activated by the queue and is handed to FranNPCProperties.ResetToOOB before
            // the HUD returns.
            MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
            MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            MainScr.sys_cutscene = 0;
            // Unlike flags 93 and 95, which the other two Awake methods test, flag 170 is not read
            // anywhere in this file.
            GameData.SetFlag(170, 1);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The main sequence runs before the post sequence in each fixed step.
    /// </summary>
    void FixedUpdate()
    {
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
