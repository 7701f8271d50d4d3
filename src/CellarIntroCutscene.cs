/*
 * Plays a scripted cellar scene between the player and Fran as a queue of dialogue steps, then
 * restores normal play and marks itself done. Awake caches shared objects, and it removes the
 * scene at once if event slot 248 already reads 1. Each FixedUpdate first calls
 * MainCutsceneSequence, which builds the whole queue on the DialogueManager in a single call once
 * step is above 0. It then calls PostCutsceneSequence, which counts up after cutsceneOver, undoes
 * the cutscene state, sets flag 248 and destroys this object. The inherited step, checks and
 * cutsceneOver fields are what link the two methods.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class CellarIntroCutscene : BaseCutscene
{
	/// <summary>
	/// test2 is destroyed partway through the queue. PlayerPosRef and FranPosRef only supply
	/// positions, and CamPos is the camera follow target.
	/// </summary>
	public GameObject test2, PlayerPosRef, FranPosRef, CamPos;
	/// <summary>
	/// Hidden while the cutscene plays and switched back on in PostCutsceneSequence.
	/// </summary>
	public GameObject SavePoint;

	/// <summary>
	/// Only sounds[0] is played, so at least one clip must be assigned or building the queue throws
	/// IndexOutOfRangeException.
	/// </summary>
	public AudioClip[] sounds;
	/// <summary>
	/// Taken from this same GameObject in Awake and handed to DialoguePlaySound.
	/// </summary>
	AudioSource audioSource;

	/// <summary>
	/// The profile that EnablePostProcess puts back on the main camera.
	/// </summary>
	public PostProcessingProfile ppp1;

	void Awake()
	{
		main = MainScr.MainObj;
		// p3d is used in PostCutsceneSequence to put the player back into the PlayerIdle
		// animation.
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		// This class uses indices 0 and 5 of checks, each as a run-once guard.
		checks = new bool[32];
		audioSource = this.GetComponent<AudioSource>();

		// PostCutsceneSequence sets flag 248 to 1 just before destroying this object, so once this
		// slot reads 1 the scene is removed on load instead of replaying.
		if (GameData.current.MomoEvent[248] == 1)
			Destroy(this.gameObject);
	}

	public void DisablePostProcess()
	{
		// Both cameras lose their profile here, but EnablePostProcess sets only the main camera's
		// profile back.
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;
		MainScr.PerspectiveCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;
	}

	public void EnablePostProcess()
	{
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = ppp1;
	}

	void FranTempZPos()
	{
		// Keeps Fran's x and y but takes the player's z, putting both at the same depth. It is
		// queued right after Fran is placed at FranPosRef, so it overrides that marker's z.
		MainScr.NPCFranObj.transform.position = new Vector3(MainScr.NPCFranObj.transform.position.x, MainScr.NPCFranObj.transform.position.y, MainScr.PlayerObj.transform.position.z);
	}

	void MainCutsceneSequence()
	{
		// CheckSkip is polled only while the inherited active flag is true.
		if (active) CheckSkip();

		// checks[0] makes the queue build once. Every push below happens in this one call, and
		// dialogue.init() runs only after the last push.
		if (step > 0 && !checks[0])
		{
			DialogueManager dialogue = main.GetComponent<DialogueManager>();

			// ManageStep(1) opens the queue and ManageStep(0) closes it. Music is stopped and
			// post-processing cleared before any actor is staged.
			dialogue.push(new DialogueFunction(ManageStep, 1));
			dialogue.push(new DialogueFunction(MusicStopAll));
			dialogue.push(new DialogueFunction(DisablePostProcess));
			dialogue.push(new DialogueFunction(FadeInInstant));

			// The save point is deactivated for the scene and reactivated in PostCutsceneSequence.
			dialogue.push(new DialogueDeactivateObject(SavePoint));

			// Activate Franziska
			dialogue.push(new DialogueActivateObject(MainScr.NPCFranObj));
			dialogue.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPosRef.transform.position));
			dialogue.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
			dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Cellar1"));
			// This must come after Fran's DialoguePositionObject, or the FranPosRef z would be the
			// one that stays.
			dialogue.push(new DialogueFunction(FranTempZPos));
			// Reposition Player
			dialogue.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
			dialogue.push(new DialogueFunction(PlayerFaceRight));
			dialogue.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Cellar1"));
			// Cutscene Camera
			dialogue.push(new DialogueFunction(CameraZoom, 2.25f, 5.0f));
			dialogue.push(new DialogueCamFollow(CamPos));
			// All staging of actors, animations and camera is queued between FadeInInstant and
			// this FadeOutInstant.
			dialogue.push(new DialogueFunction(FadeOutInstant));
			//  Scream, text to showcase current situation
			dialogue.push(new DialogueWait(300));
			// The opening text cards run with post-processing still cleared, because ppp1 returns
			// only after them.
			dialogue.push(new DialogueTextCutscene(MainScr.GetString("cell_dia03a"), 90));
			dialogue.push(new DialogueWait(120));
			dialogue.push(new DialogueTextCutscene(MainScr.GetString("cell_dia03c"), 90));
			dialogue.push(new DialogueWait(120));

			dialogue.push(new DialogueWait(120));
			dialogue.push(new DialogueDestroyObject(test2));
			dialogue.push(new DialogueFunction(EnablePostProcess));
			// Skipping is enabled only from this point, after the opening cards and the
			// post-processing restore.
			dialogue.push(new DialogueFunction(AllowSkipTrue));

			dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia01"), MainScr.NPCFranObj, new Vector2(0.5f, 2.0f), true));		// 1

			dialogue.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Cellar2"));
			dialogue.push(new DialogueWait(60));
			dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Cellar2"));
			dialogue.push(new DialogueWait(450));
			dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Cellar3"));
			dialogue.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Cellar3"));
			dialogue.push(new DialogueWait(70));
			// sounds[0] plays after the Cellar3 animations and a 70-unit wait.
			dialogue.push(new DialoguePlaySound(audioSource, sounds[0]));

			dialogue.push(new DialogueWait(180));
			dialogue.push(new DialogueFunction(CameraZoom, 1.8f, 0.0001f));

			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia02"), MainScr.NPCFranObj, new Vector2(-0.0f, -2.5f), false));				// 2
			dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Cellar4"));

			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			// Unlike dq2, dq gets no per-choice entries. Everything after it is pushed onto the
			// main queue.
			DialogueQuestion dq = new DialogueQuestion(
				MainScr.GetString("cell_dia03"), new string[]{
					MainScr.GetString("cell_dia03_1"),
					MainScr.GetString("cell_dia03_2")}, MainScr.NPCFranObj, new Vector2(0, -3f), 1);				// 3s
			dialogue.push(dq);
			dialogue.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Cellar5"));

			dialogue.push(new DialogueWait(160));
			dialogue.push(new DialogueFunction(MusicControl, 24));
			dialogue.push(new DialogueWait(60));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia04"), MainScr.NPCFranObj, new Vector2(0, -2f)));				// 4
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia05"), MainScr.NPCFranObj, new Vector2(0, -2f)));				// 5
			dialogue.push(new DialogueWait(80));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia06"), MainScr.NPCFranObj, new Vector2(0, -2f)));				// 6
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			DialogueQuestion dq2 = new DialogueQuestion(
				MainScr.GetString("cell_dia07"), new string[]{                                  // 7
					MainScr.GetString("cell_dia07_1"),
					MainScr.GetString("cell_dia07_2")}, MainScr.NPCFranObj, new Vector2(0, -3f), 1);
			dialogue.push(dq2);

			// Choice index 0 matches cell_dia07_1 and index 1 matches cell_dia07_2. Both branches
			// play the same Cellar6 animations and 180-unit wait, and they differ only in the
			// reply string.
			dq2.push(0, new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Cellar6"));
			dq2.push(0, new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Cellar6"));
			dq2.push(0, new DialogueWait(180));
			dq2.push(0, new DialogueAnimMouth(MainScr.NPCFranObj));
			dq2.push(0, new DialogueText(MainScr.GetString("cell_dia07_1_1"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));

			dq2.push(1, new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Cellar6"));
			dq2.push(1, new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Cellar6"));
			dq2.push(1, new DialogueWait(180));
			dq2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			dq2.push(1, new DialogueText(MainScr.GetString("cell_dia07_2_1"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));

			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia08"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 8
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia09"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 9
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia10"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 10
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia11"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 11
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia12"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 12
			dialogue.push(new DialogueWait(60));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia13"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 13
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia14"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 14
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia15"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 15

			dialogue.push(new DialogueWait(60));
			// The music fade is queued before the last two lines.
			dialogue.push(new DialogueFunction(MusicFade));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia17"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 16
			dialogue.push(new DialogueWait(80));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			dialogue.push(new DialogueText(MainScr.GetString("cell_dia18"), MainScr.NPCFranObj, new Vector2(0.6f, 2.0f), true));				// 17

			dialogue.push(new DialogueFunction(ManageStep, 0));
			dialogue.push(new DialogueWait(5, true));

			dialogue.init();
			checks[0] = true;
		}

		// Runs once, guarded by checks[5], when step passes 30. EndCutscene is inherited, since it
		// is not defined in this class.
		if (step > 30 && !checks[5])
		{
			EndCutscene();
			checks[5] = true;
		}
	}

	void PostCutsceneSequence()
	{
		// Counts in sixtieths of a second. With a 0.02 s fixed step each call adds 1.2, so 120 is
		// passed after just over 100 calls, about two seconds. cutsceneOver is never assigned in
		// this class.
		if (cutsceneOver) endCutsceneStep += 60f * Time.deltaTime;
		if (endCutsceneStep > 120) {
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			p3d.anim.Play("PlayerIdle");
			PlayerFaceRight();
			// The z write comes after ResetToOOB, so Fran is left at depth -98 whatever that call
			// sets.
			MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
			MainScr.NPCFranObj.transform.position = new Vector3(MainScr.NPCFranObj.transform.position.x, MainScr.NPCFranObj.transform.position.y, -98);

			MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(1, true, true); // the Fran/churchyard area music, as FranIntroCutsceneB plays it
			SavePoint.transform.gameObject.SetActive(true);
			GameData.SetFlag(9, 0);
			GameData.SetFlag(10, 2);

			FranChatNotification.active = true;

			// The camera is reset before its follow target is switched back to the player.
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
			MainScr.GameHUDObj.transform.gameObject.SetActive(true);
			MainScr.sys_cutscene = 0;
			
			// Set only after all the restoration above has run in this same call.
			GameData.SetFlag(248, 1);
			Destroy(this.gameObject);
		}
	}

	void FixedUpdate()
	{
		// MainCutsceneSequence runs before PostCutsceneSequence on every tick.
		MainCutsceneSequence();
		PostCutsceneSequence();
	}

}
