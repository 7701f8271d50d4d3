/*
 * Plays a scripted scene between the player and two NPCs, then restores normal play and removes
 * itself. On the first FixedUpdate with step above 0, MainCutsceneSequence pushes the whole script
 * (fades, actor placement, camera moves and dialogue lines) into the shared DialogueManager and
 * calls init. Once step passes 30, EndCutscene is called. PostCutsceneSequence then waits two
 * seconds after cutsceneOver before resetting the camera, HUD, music and game flags. GiveKey
 * grants an item once, either in the dialogue or in the post-cutscene step when skipStatus is 2.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using Fungus;

public class CamphorCutscene : BaseCutscene
{

    public GameObject PlayerPosRef;
    public GameObject FranPosRef;
    public GameObject CamphorPosRef;

    public GameObject camPos;
    public GameObject camPos2;
    public Sprite NotificationIcon;


    /// <summary>
    /// Set by GiveKey, so the item is granted at most once even if both the dialogue and the skip
    /// path call it.
    /// </summary>
    public bool BellflowerGiven;

    /// <summary>
    /// Caches the main object and the player controller, and allocates the one-shot flags used by
    /// the sequences.
    /// </summary>
    void Awake()
    {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        checks = new bool[32];
    }

    /// <summary>
    /// Adds item 311 from the item database to the inventory, refreshes the item HUD, and shows a
    /// notification built from the localized cam_dia15 string and NotificationIcon.
    /// </summary>
    private void GiveKey()
    {
        if(!BellflowerGiven)
        {
            Inventory inventory = GameData.inventory;
            ItemDB itemDatabase = GameData.itemDatabase;
            inventory.Add(itemDatabase.GetItem(311), false);
            MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);

            string notif = (MainScr.GetString("cam_dia15"));
            ItemNotifications.SetNotification(notif, NotificationIcon);
            BellflowerGiven = true;
        }
    }

    void MainCutsceneSequence()
    {
        // Skip input is checked on every tick while the cutscene is active.
        if (active == true)
        {
            CheckSkip();
        }

        // checks[0] makes the script queue only once, on the first tick with step above 0. Every
        // entry is pushed before init is called.
        if (step > 0 && !checks[0])
        {

            DialogueManager dm = main.GetComponent<DialogueManager>();
            Vector3 v3 = new Vector3(0, 0, 0);

            // ManageStep(1) is pushed first and ManageStep(0) last, bracketing the queued script.
            dm.push(new DialogueFunction(ManageStep, 1));

            dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dm.push(new DialogueFunction(MusicFade));
            dm.push(new DialogueWait(70));
            dm.push(new DialogueWait(70));
            dm.push(new DialogueWait(70));
            // Both NPCs are activated and placed at their reference markers, and the player is
            // moved to PlayerPosRef, between the FadeIn and FadeOut calls.
            dm.push(new DialogueActivateObject(MainScr.NPCCamphorObj));
            dm.push(new DialoguePositionObject(MainScr.NPCCamphorObj, CamphorPosRef.transform.position));
            dm.push(new DialogueActivateObject(MainScr.NPCFranObj));
            dm.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPosRef.transform.position));
            dm.push(new DialogueAnimPlay(MainScr.NPCCamphorObj.GetComponent<Animator>(), "UpDog"));
            dm.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
            dm.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
            dm.push(new DialogueFunction(PlayerFaceRight));
            dm.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
            dm.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
            dm.push(new DialogueNPCFacing(MainScr.NPCCamphorObj, 1));
            // The camera zooms and follows camPos, then switches to camPos2 after a wait of 1.
            dm.push(new DialogueFunction(CameraZoom, 2.25f, 5f));
            dm.push(new DialogueCamFollow(camPos));
            dm.push(new DialogueWait(1));
            dm.push(new DialogueCamFollow(camPos2, 1));

            dm.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dm.push(new DialogueFunction(MusicControl, 23));
            // Skipping is enabled only after FadeOut, once actors and camera are set up.
            dm.push(new DialogueFunction(AllowSkipTrue));
            dm.push(new DialogueWait(90));
            // Each DialogueText is preceded by a DialogueAnimMouth for the same speaker. Text is
            // offset (0, 2) above Camphor and (0, 2.5) above Fran.
            dm.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia02"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia03"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia04"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia05"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia06"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia07"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));

            dm.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "ToGasp"));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia08"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia09"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia10"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "FromGasp"));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia11"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));

            // Waits surround Fran's facing flips, to -1 and back to 1, with the cam_dia12 line
            // between them.
            dm.push(new DialogueWait(30));
            dm.push(new DialogueNPCFacing(MainScr.NPCFranObj, -1));
            dm.push(new DialogueWait(30));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia12"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueWait(30));
            dm.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
            dm.push(new DialogueWait(30));

            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia13"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia14"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            // GiveKey runs in the middle of the dialogue, after cam_dia14. Its notification uses
            // cam_dia15, which is why that key is absent from the text lines.
            dm.push(new DialogueFunction(GiveKey));
            dm.push(new DialogueWait(70));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia16"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia17"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia18"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia19"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia20"), MainScr.NPCCamphorObj, new Vector2(0, 2), true));
            dm.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dm.push(new DialogueText(MainScr.GetString("cam_dia21"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dm.push(new DialogueFunction(ManageStep, 0));
            dm.push(new DialogueWait(5, true));

            dm.init();
            checks[0] = true;
        }

        // Once step exceeds 30, EndCutscene is called a single time, guarded by checks[5].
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
            // Once cutsceneOver is set, endCutsceneStep advances at 60 per second of game time, so
            // the threshold of 2 * 60 is two seconds.
            endCutsceneStep += 1f * (60f) * Time.deltaTime;
        }

        if (endCutsceneStep > 2 * (60f))
        {
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;
            CutsceneLetterBox.active = false;
            // A skipStatus of 2 grants the item here for a skipped scene; BellflowerGiven prevents
            // a second grant if the dialogue already reached GiveKey.
            if(skipStatus == 2)
            {
                GiveKey();
            }
            GameData.current.UnlockArchive(11);
            MainScr.NPCCamphorObj.GetComponent<Animator>().Play("Idle");
            GameData.SetFlag(9, 12);
            GameData.SetFlag(10, 2);
            FranChatNotification.active = true;
            MainScr.CameraScript2D.ResetCamera();
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            PlayerFaceRight();
            MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
            MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(10, true, true);
            MainScr.GameHUDObj.transform.gameObject.SetActive(true);

            // sys_cutscene returns to 0, and this object is destroyed, which ends its updates.
            MainScr.sys_cutscene = 0;

            GameData.SetFlag(250, 1);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Each tick runs the main sequence before the post-cutscene one.
    /// </summary>
    void FixedUpdate()
    {
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
