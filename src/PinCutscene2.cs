/*
 * Plays a second Pin and Fran conversation that can end with Pin giving the player an item, then
 * restores normal play and updates several flags. Awake removes the object once event 95 is 1, the
 * value PostCutsceneSequence writes through SetFlag. FixedUpdate runs MainCutsceneSequence, which
 * builds the DialogueManager queue once and calls EndCutscene once step passes 30. It then runs
 * PostCutsceneSequence, which counts up after cutsceneOver and finishes when the count passes 120.
 * GiveBellflower is reached from two places, a queued DialogueFunction and the skip path in
 * PostCutsceneSequence, and the BellflowerGiven field limits the item to one grant.
 */
using UnityEngine;
using Fungus;

public class PinCutscene2 : BaseCutscene
{
    public GameObject PlayerPosRef;
    public GameObject FranPosRef;
    public GameObject PinPosRef;
    /// <summary>
    /// Sprite passed to ItemNotifications alongside the itemget_01 text in GiveBellflower.
    /// </summary>
    public Sprite NotificationIcon;

    public AudioClip[] sounds;
    AudioSource audioSource;

    /// <summary>
    /// Set to true by the first grant; while it is true, GiveBellflower adds nothing. Because it is
    /// a public field, a true value set on the component also blocks the grant.
    /// </summary>
    public bool BellflowerGiven;

    void Awake()
    {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();

        checks = new bool[32];

        audioSource = GetComponent<AudioSource>();

        // Unlike PinCutscene1 there is no second condition; only flag 95, which
        // PostCutsceneSequence sets, removes the object.
        if (GameData.current.MomoEvent[95] == 1)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Adds item 101 from the item database to the inventory, refreshes the item HUD, then posts
    /// the itemget_01 string with NotificationIcon. BellflowerGiven is set last, so a second call,
    /// queued or from the skip path, does nothing.
    /// </summary>
    void GiveBellflower()
    {
        if (!BellflowerGiven)
        {
            Inventory inv = GameData.inventory;
            ItemDB db = GameData.itemDatabase;
            inv.Add(db.GetItem(101));
            MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();
            string notification = MainScr.GetString("itemget_01");
            ItemNotifications.SetNotification(notification, NotificationIcon);
            BellflowerGiven = true;
        }
    }

    void MainCutsceneSequence()
    {
        if (active)
        {
            CheckSkip();
        }

        if (step > 0 && !checks[0])
        {
            // The checks[0] guard keeps this block to a single pass; otherwise it would queue the
            // conversation on every fixed step where step is above 0.
            DialogueManager d = main.GetComponent<DialogueManager>();

            d.push(new DialogueFunction(ManageStep, 1));
            d.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            // MusicFade is queued right after FadeIn, and MusicControl receives 23 just after
            // FadeOut; PostCutsceneSequence later calls PlaySong(9, true).
            d.push(new DialogueFunction(MusicFade));
            d.push(new DialogueWait(70));
            d.push(new DialogueWait(70));
            d.push(new DialogueWait(70));
            // Here the queue activates and places both Pin and Fran, whereas PinCutscene1 leaves
            // Pin to its Start method.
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
            d.push(new DialogueFunction(MusicControl, 23));
            d.push(new DialogueFunction(AllowSkipTrue));

            d.push(new DialogueWait(20));
            d.push(new DialogueWait(70));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia15"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            // Each of the three branches has one mouth-and-text reply and no voice entry. The
            // constructor also takes the same Vector2(0, 2.5F) passed to every DialogueText.
            DialogueQuestion q1 = new DialogueQuestion(MainScr.GetString("pin_dia16"), new string[] { MainScr.GetString("pin_dia16_1"), MainScr.GetString("pin_dia16_2"), MainScr.GetString("pin_dia16_3") }, MainScr.NPCPinObj, new Vector2(0, 2.5F));
            d.push(q1);
            q1.push(0, new DialogueAnimMouth(MainScr.NPCPinObj));
            q1.push(0, new DialogueText(MainScr.GetString("pin_dia16_1_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            q1.push(1, new DialogueAnimMouth(MainScr.NPCPinObj));
            q1.push(1, new DialogueText(MainScr.GetString("pin_dia16_2_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
            q1.push(2, new DialogueAnimMouth(MainScr.NPCPinObj));
            q1.push(2, new DialogueText(MainScr.GetString("pin_dia16_3_1"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia17"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia18"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia19"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            d.push(new DialogueText(MainScr.GetString("pin_dia20"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            // Flag 100 is read once, when the queue is built, not when these lines play. At 0 the
            // queue gets pin_dia21, pin_dia22, the GiveBellflower call and Fran's pin_dia23. Any
            // other value goes straight on to pin_dia24.
            if (GameData.current.MomoEvent[100] == 0)
            {
                d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
                d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
                d.push(new DialogueText(MainScr.GetString("pin_dia21"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

                d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
                d.push(new DialogueText(MainScr.GetString("pin_dia22"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));
                // The grant sits after Pin's pin_dia22 and before a 70-unit wait and Fran's reply.
                d.push(new DialogueFunction(GiveBellflower));
                d.push(new DialogueWait(70));
                d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
                d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
                d.push(new DialogueText(MainScr.GetString("pin_dia23"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));
            }

            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia24"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia24b"), MainScr.NPCFranObj, new Vector2(0, 2.5F)));

            d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
            d.push(new DialogueAnimMouth(MainScr.NPCPinObj));
            d.push(new DialogueText(MainScr.GetString("pin_dia24c"), MainScr.NPCPinObj, new Vector2(0, 2.5F)));

            // The closing ManageStep(0) and the 5-unit wait end the queue before init is called.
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
            // Time.deltaTime inside FixedUpdate is the fixed timestep, so this adds 60 per second
            // and passes 120 after roughly two seconds of fixed time.
            endCutsceneStep = endCutsceneStep + (60 * Time.deltaTime);
        }

        if (endCutsceneStep > 120)
        {
            //return black screen to normal fading
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;
            CutsceneLetterBox.active = false;

            // A skip with status 2 can jump past the queued hand-over, so the item is given here
            // while flag 100 is still zero; the guard stops a second copy if it was already given.
            if (skipStatus == 2 && GameData.current.MomoEvent[100] == 0)
            {
                GiveBellflower();
            }

            //return camera back to player
            MainScr.CameraScript2D.ResetCamera();
            // This follows ResetCamera and points the camera back at the player after the
            // cutscene's zoom.
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            PlayerFaceRight();

            // Fran, activated and placed by the queue, is handed to FranNPCProperties.ResetToOOB.
            MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
            // Replaces the music the queue changed through MusicFade and MusicControl(23).
            MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(9, true);
            MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            MainScr.sys_cutscene = 0;
            // Flag 95 is the one Awake tests; flags 98, 9 and 10 are written here but not read
            // anywhere in this file.
            GameData.SetFlag(95, 1);
            GameData.SetFlag(98, 1);
            GameData.SetFlag(9, 9);
            GameData.SetFlag(10, 0);
            // The static FranChatNotification.active is set together with the flags, just before
            // the object is destroyed.
            FranChatNotification.active = true;
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
