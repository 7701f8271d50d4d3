/*
 * Plays the Fran conversation scene once per save: Awake removes the object when MomoEvent[104] is
 * 1, and PostCutsceneSequence sets flag 104 when it finishes. Each physics tick,
 * MainCutsceneSequence builds the whole sequence in the main object's DialogueManager the first
 * time step is positive, including a two-answer question whose branches are filled through
 * question1.push. PostCutsceneSequence restores the camera, HUD and player about two seconds after
 * the cutscene is over. FranStandardFace, FranSadFace and FranStartledFace are queued from the
 * sequence and drive Fran's Animator and FranFaceControl together.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FranSaveCutscene : BaseCutscene
{
	public GameObject PlayerPosRef;
	public GameObject FranPosRef;

	public GameObject FranObj;

	public GameObject camPos;
	public GameObject camPos2;

	public AudioClip[] sounds;

	public ParticleSystem FranFX;

	private AudioSource audioSource;

	void Awake()
    {
        main = MainScr.MainObj;
        checks = new bool[32];

        audioSource = GetComponent<AudioSource>();

		// No fade is started in Awake, unlike the intro scene; the first fade here comes from the
		// queue.
		if(GameData.current.MomoEvent[104] == 1)
		{
			Destroy(gameObject);
		}
	}

    void FranStandardFace()
    {
        // Leaving a sad state plays FromSad. The third test below repeats the Sad and ToSad checks
        // because Play takes effect on the next Animator update, so the state info still reports
        // the old state and a plain else would play Idle over FromSad.
        if (MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Sad") || MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ToSad"))
        {
            MainScr.NPCFranObj.GetComponent<Animator>().Play("FromSad", -1, 0.0f);
        }
        // A startled loop is closed with FranStartledEnd, and any state other than these three
        // falls back to Idle.
        if (MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FranStartledLoop"))
        {
            MainScr.NPCFranObj.GetComponent<Animator>().Play("FranStartledEnd", -1, 0.0f);
        }
        else if (!MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Sad") && !MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ToSad") && !MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FranStartledLoop"))
        {
            MainScr.NPCFranObj.GetComponent<Animator>().Play("Idle", -1, 0.0f);
        }
        // The face is reset to standard in every case, whichever animation was chosen.
        MainScr.NPCFranObj.GetComponent<FranFaceControl>().SetStandardFace();
    }

    void FranSadFace()
    {
        MainScr.NPCFranObj.GetComponent<Animator>().Play("ToSad", -1, 0.0f);
        MainScr.NPCFranObj.GetComponent<FranFaceControl>().SetSadFace();
    }

    void FranStartledFace()
    {
        FranFX.Play();
        MainScr.NPCFranObj.GetComponent<Animator>().Play("FranStartled", -1, 0.0f);
        MainScr.NPCFranObj.GetComponent<FranFaceControl>().SetDesperateFace();
    }

    void MainCutsceneSequence()
	{
        // Skipping cutscene
        if (active)
        {
            CheckSkip();
        }

        // Main
        if (step > 0 && !(checks[0]))
		{
			// Set first because this method runs every physics tick, and the queue must be built
			// only once.
			checks[0] = true;

			DialogueManager dmgr = main.GetComponent<DialogueManager>();

			Vector3 tpPos = new Vector3(0, 0, 0);

            dmgr.push(new DialogueFunction(()=>ManageStep(1)));
            dmgr.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dmgr.push(new DialogueWait(70));
            dmgr.push(new DialogueWait(70));
            dmgr.push(new DialogueWait(70));

            // Fran is activated and both characters are placed after the three waits that follow
            // FadeIn, and before the FadeOut further down.
            dmgr.push(new DialogueActivateObject(MainScr.NPCFranObj));
            dmgr.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPosRef.transform.position));
            dmgr.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
            dmgr.push(new DialogueFunction(PlayerFaceLeft));
            dmgr.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1, 0.0f));
            dmgr.push(new DialogueFunction(CameraZoom, 2.25f, 5f));
            dmgr.push(new DialogueCamFollow(camPos, -1));
            dmgr.push(new DialogueWait(1));

            dmgr.push(new DialogueCamFollow(camPos2, 1f));
            dmgr.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dmgr.push(new DialogueFunction(AllowSkipTrue));
            dmgr.push(new DialogueWait(120));

            dmgr.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dmgr.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia06"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dmgr.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia07"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dmgr.push(new DialogueFunction(FranSadFace));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia08"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));

            // Entries pushed with index 0 or 1 belong to the first or second answer string. Both
            // branches open with FranStandardFace, which undoes the sad face set just before the
            // question.
            DialogueQuestion question1 = new DialogueQuestion(MainScr.GetString("fran_dia14"), new string[] { MainScr.GetString("fran_dia14_1"), MainScr.GetString("fran_dia14_2") }, MainScr.NPCFranObj, new Vector2(0, 2.5f), 1, true);
            dmgr.push(question1);
            question1.push(0, new DialogueFunction(FranStandardFace));
            question1.push(0, new DialogueAnimMouth(MainScr.NPCFranObj));
            question1.push(0, new DialogueText(MainScr.GetString("fran_dia14_1_1"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            // Only the first answer shows the startled face, and it returns to the standard face
            // before its last line.
            question1.push(0, new DialogueFunction(FranStartledFace));
            question1.push(0, new DialogueAnimMouth(MainScr.NPCFranObj));
            question1.push(0, new DialogueText(MainScr.GetString("fran_dia14_1_2"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            question1.push(0, new DialogueFunction(FranStandardFace));
            question1.push(0, new DialogueAnimMouth(MainScr.NPCFranObj));
            question1.push(0, new DialogueText(MainScr.GetString("fran_dia14_1_3"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            question1.push(1, new DialogueFunction(FranStandardFace));
            question1.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
            question1.push(1, new DialogueText(MainScr.GetString("fran_dia14_2_1"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            question1.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
            question1.push(1, new DialogueText(MainScr.GetString("fran_dia14_2_2"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));

            dmgr.push(new DialogueFunction(() => ManageStep(0)));

            dmgr.push(new DialogueWait(5, true));
            dmgr.init();
		}

		// Ending cutscene
        if (step > 30 && !(checks[5]))
        {
            // checks[5] limits EndCutscene to a single call once step exceeds 30.
            checks[5] = true;

            EndCutscene();
        }
    }

    void PostCutsceneSequence()
    {
        // Ending cutscene
        if (cutsceneOver)
        {
            // Counts 60 per second of fixed time, so passing 120 takes about two seconds after
            // cutsceneOver.
            endCutsceneStep += 60 * Time.deltaTime;
        }

        if (endCutsceneStep > 120)
        {
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;

			CutsceneLetterBox.active = false;

			PlayerFaceRight();

            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            
            MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
            MainScr.CameraScript2D.ResetCamera();

            // Sets facing x to 1 directly on Platformer3D, in addition to PlayerFaceRight.
            MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection.x = 1;

			MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            MainScr.sys_cutscene = 0;

            // Flag 104 is the index Awake checks in MomoEvent.
            GameData.SetFlag(104, 1);

            // In the public demo this refills items, refreshes the item HUD, sets player_hp,
            // player_hp2, player_sp and player_sp2 to their max values and clears status effects.
            if (MainScr.publicDemo)
            {
                GameData.inventory.RefillItems();
                MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
                Platformer3D.player_hp = Platformer3D.player_maxhp;
                Platformer3D.player_hp2 = Platformer3D.player_maxhp;
                Platformer3D.player_sp = Platformer3D.player_maxsp;
                Platformer3D.player_sp2 = Platformer3D.player_maxsp;
                Platformer3D.ClearStatusEffects();
            }

            // Destroying the object stops both sequences, so this teardown runs only once.
            Destroy(gameObject);
        }
    }

	void FixedUpdate()
	{
		// Unlike the intro scene, there is no BlurUpdate call here.
		MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
