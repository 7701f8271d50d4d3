/*
 * Plays a dialogue scene between Minoria, placed at MinoriaBattlePos in MinoriaDown2, and Fran,
 * then returns control to the player. FixedUpdate runs MainCutsceneSequence and then
 * PostCutsceneSequence. The first method builds the DialogueManager queue once when step becomes
 * positive, guarded by checks[0], and calls EndCutscene once after step passes 30. The second
 * tears the scene down once endCutsceneStep passes 120. Teardown writes GameData flags 9 and 10,
 * turns on the Fran chat notification, starts song 1 and sends Minoria and Fran back through
 * ResetToOOB.
 */
using UnityEngine;
using TMPro;
//------------------------------
//Behaviour :		See Event Cutscene Cheat Sheet
//------------------------------

public class LisPosCutscene : BaseCutscene {

	[Header("Lis Cut Specifics")]
	public AudioClip stepsfx;
	public AudioClip flashsfx;

	//Cameras
	public GameObject CamPos1;
	/// <summary>
	/// The camera holds CamPos3 from the start and moves to CamPos1 after Fran returns to her
	/// standard face.
	/// </summary>
	public GameObject CamPos2;
	public GameObject CamPos3;

	//Actor Positions
	public GameObject SemillaCutPos;
	public GameObject FranCutPos;
	public GameObject MinoriaBattlePos;

  //FX
  public ParticleSystem FranFX;

	/// <summary>
	/// Awake here only prepares the guards; it has no event-flag check, so the scene plays whenever
	/// step turns positive.
	/// </summary>
	void Awake () {
		main = MainScr.MainObj;

		// Only index 0 (queue built) and index 5 (EndCutscene called) are used.
		checks = new bool[16];
	}

	public void SetLight2() {
		Shader.SetGlobalVector("_CharLightVector", new Vector4(2f, 0.5f, -2f, 0f));
	}
	public void ResetLight() {
		MainScr.ResetLight();
	}

  /// <summary>
  /// Picks Fran's exit animation from her current layer-0 state. FromSad is requested when that
  /// state is Sad or ToSad. FranStartledEnd is requested when the state is FranStartledLoop, and
  /// Idle otherwise. Her face is set to standard in every case.
  /// </summary>
  void FranStandardFace() {
		if(MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Sad") || MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ToSad")){
			MainScr.NPCFranObj.GetComponent<Animator>().Play("FromSad", -1, 0f);
		}

    if(MainScr.NPCFranObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FranStartledLoop")){
      MainScr.NPCFranObj.GetComponent<Animator>().Play("FranStartledEnd", -1, 0f);
    }
    else{
      MainScr.NPCFranObj.GetComponent<Animator>().Play("Idle", -1, 0f);
    }

		MainScr.NPCFranObj.GetComponent<FranFaceControl>().SetStandardFace();
	}

  /// <summary>
  /// FranFX, the FranStartled animation and the desperate face all start together, right after the
  /// screen shake.
  /// </summary>
  void FranStartledFace() {
    FranFX.Play();
		MainScr.NPCFranObj.GetComponent<Animator>().Play("FranStartled", -1, 0f);
		MainScr.NPCFranObj.GetComponent<FranFaceControl>().SetDesperateFace();
	}

	void MainCutsceneSequence () {
		if (active) {
			CheckSkip();
		}

		//CUTSCENE
		if (step > 0 && !checks[0]) {
			DialogueManager manager = main.GetComponent<DialogueManager>();
			Vector3 originalPos = new Vector3(0, 0, 0);

			//Effects
			manager.push(new DialogueFunction(ManageStep, 1));
			// The 180-unit wait comes before the fade-in, and the 390-unit wait comes after it,
			// before anything is placed.
			manager.push(new DialogueWait(180));

			manager.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			manager.push(new DialogueFunction(MusicFade));
			manager.push(new DialogueWait(390));

			manager.push(new DialogueFunction(CameraQuadrant, 0));

			//Initial Positions and Animations
			manager.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));

			manager.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, MinoriaBattlePos.transform.position));
			manager.push(new DialoguePositionObject(MainScr.PlayerObj, SemillaCutPos.transform.position));

			manager.push(new DialogueActivateObject(MainScr.NPCFranObj));
			manager.push(new DialoguePositionObject(MainScr.NPCFranObj, FranCutPos.transform.position));

			manager.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, 1f));
			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "MinoriaDown2", -1, 0f));
			manager.push(new DialogueNPCFacing(MainScr.NPCFranObj, -1f));
			manager.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle", -1, 0f));

			manager.push(new DialogueFunction(PlayerFaceRight));
			manager.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1, 0f));

      		// CamPos3 is pushed again after the zoom and after the fade-out, so it is the follow
      		// target before the music starts.
      		manager.push(new DialogueCamFollow(CamPos3, -1f));
			manager.push(new DialogueFunction(CameraZoom,2.25f, 5f));

			manager.push(new DialogueCamFollow(CamPos3, -1f));
			//Start
			manager.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));

			manager.push(new DialogueCamFollow(CamPos3, -1f));
			manager.push(new DialogueFunction(MusicControl, 21));
			// Skipping is allowed only from this point, after placement and the fade-out have been
			// queued.
			manager.push(new DialogueFunction(AllowSkipTrue));


			manager.push(new DialogueWait(100));

			manager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia09_1"),  MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));

			//Start Chat
			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia01"),  MainScr.NPCMinoriaObj, new Vector2(0f, 1f), true, true));

			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "GetUp", -1, 0f));

			manager.push(new DialogueWait(70));
			// Minoria's GetUp starts 70 units before the shake and Fran's startled reaction.
			manager.push(new DialogueFunction(ShakeScreen, 10f, 150f));

      manager.push(new DialogueFunction(FranStartledFace));

			// FranStandardFace chooses its animation from Fran's state when it runs, so this wait
			// decides which branch it takes.
			manager.push(new DialogueWait(180));
			manager.push(new DialogueFunction(FranStandardFace));

			manager.push(new DialogueCamFollow(CamPos1, 0.1f));

			manager.push(new DialogueWait(300));

			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia02"),  MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia02b"),  MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));

			// Minoria turns to face -1 for min_dia03 and back to 1 for min_dia04.
			manager.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1f));
			manager.push(new DialogueWait(40));

			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia03"),  MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, 1f));

			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia04"),  MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia06"),  MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia09"),  MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia10"),  MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia11"),  MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia12"),  MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("min_dia13"),  MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));


			//End
			manager.push(new DialogueFunction(ManageStep, 0));

			manager.push(new DialogueWait(5, true));

			// Setting checks[0] right after init keeps the scene from being pushed again on later
			// FixedUpdate calls.
			manager.init();
			checks[0] = true;
		}

		if(step > 30 && !checks[5]){
			EndCutscene();
			checks[5] = true;
		}
	}

	protected override void PostCutsceneSequence () {
		if(cutsceneOver){
			// Grows by 60 per second of physics time, so the 120 threshold is about two seconds
			// after cutsceneOver turns true.
			endCutsceneStep += 60f * Time.deltaTime;
		}

		if(endCutsceneStep > 120f){
			ResetLight();

			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;

			//Reset camera
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;

			// These flags are written only in this teardown block, not by any queued entry.
			GameData.SetFlag(9,3);
			GameData.SetFlag(10,1);

			FranChatNotification.active = true;

			PlayerFaceRight();
			// Song 1 is started here, after the sequence's own MusicControl 21, and
			// PlayerFaceRight runs just before it.
			MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(1, true, true);

			// Minoria and Fran are both sent back through ResetToOOB; this scene does not
			// reposition the player.
			MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ResetToOOB();
			MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();

			MainScr.GameHUDObj.transform.gameObject.SetActive(true);

			MainScr.sys_cutscene = 0;
			Destroy(gameObject);
		}
	}


	/// <summary>
	/// The queue is driven first and the teardown check second, on every physics step.
	/// </summary>
	void FixedUpdate () {
		MainCutsceneSequence();
		PostCutsceneSequence();
	}
}
