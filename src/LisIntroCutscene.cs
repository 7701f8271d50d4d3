/*
 * Plays the scripted intro to the Lis boss fight and then hands control to the battle. Awake
 * removes the object when GameData.current.MomoEvent[79] is already 1. Otherwise FixedUpdate calls
 * MainCutsceneSequence and then PostCutsceneSequence on every physics step. Once step turns
 * positive, MainCutsceneSequence queues the whole scene as entries on the DialogueManager of
 * MainScr.MainObj and starts it, and checks[0] keeps that to a single build. When step passes 30
 * it calls EndCutscene once, and PostCutsceneSequence then waits for endCutsceneStep to pass 120
 * before it places the player, Minoria and the boss at their battle markers, wakes the boss and
 * destroys this object.
 */
using UnityEngine;
using System;
using TMPro;
//------------------------------
//Behaviour :		See Event Cutscene Cheat Sheet
//------------------------------

public class LisIntroCutscene : BaseCutscene {

	/// <summary>
	/// FwooshSFX plays when the run starts and again with each PlayCamTransitionFX call, stepsfx
	/// plays once when Devoir starts Stepping, and flashsfx plays once at the flash impact.
	/// </summary>
	[Header("Lis Cut Specifics")]
	public AudioClip FwooshSFX;
	public AudioClip stepsfx;
	public AudioClip flashsfx;

	//Cameras
	public GameObject CamPos1;
	/// <summary>
	/// Camera follow targets. CamPos3 is held for a single wait entry before the camera moves to
	/// CamPos1 after the impact, and CamPos2 frames the group before the second music change.
	/// </summary>
	public GameObject CamPos2;
	public GameObject CamPos3;

	//Actor Positions
	public GameObject SemillaCutPos;
	/// <summary>
	/// Each marker's position is read when its entry is pushed, so moving a marker after the queue
	/// is built does not change that entry. SemillaCutPos2 holds the player during the run and
	/// SemillaCutPos holds the player after the impact. MinoriaCutPos is Minoria's start point, and
	/// MinoriaCutPos2 places her exactly where she reaches the player.
	/// </summary>
	public GameObject SemillaCutPos2;
	public GameObject FranCutPos;
	public GameObject MinoriaCutPos;
	public GameObject MinoriaCutPos2;
	public GameObject LisCutPos;
	public GameObject DevoirCutPos;

	/// <summary>
	/// Activated by the queue at the impact and deactivated again at teardown.
	/// </summary>
	public GameObject FlashFX;

	//Object Positions Post
	public GameObject PlayerBattlePos;
	/// <summary>
	/// These markers are read only at teardown, and only their x and y are used; each moved object
	/// keeps its own z.
	/// </summary>
	public GameObject MinoriaBattlePos;
	public GameObject BossBattlePos;

	//Object Refs
	public GameObject BossObj;

	void Awake () {
		main = MainScr.MainObj;

		// Per-stage once-only guards. This class uses only index 0 (queue built) and index 5
		// (EndCutscene called).
		checks = new bool[16];

		//Destroy if event has already played
		if(GameData.current.MomoEvent[79] == 1){
			// A value of 1 at index 79 removes the intro before it can queue anything.
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		//Minoria Starts Inside
		MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ResetToOOB();
	}

	/// <summary>
	/// Fires the CameraTransitionFX held by Minoria's properties; it is queued through
	/// DialogueFunction so it fires at the matching point of the run.
	/// </summary>
	void PlayCamTransitionFX(){
		MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().CameraTransitionFX.Play();
	}

	/// <summary>
	/// Writes a global shader vector, so every material that reads _CharLightVector keeps this
	/// light direction until ResetLight runs at teardown.
	/// </summary>
	public void SetLight2() {
		Shader.SetGlobalVector("_CharLightVector", new Vector4(-0.8f, 0.8f, -2f, 0f));
	}
	public void ResetLight() {
		MainScr.ResetLight();
	}

    /// <summary>
    /// Minoria's dynamic bone control is switched off for the scripted run. Teardown calls
    /// ActivateAmeliaDB directly, so the final state does not depend on the queued activate entry.
    /// </summary>
    public void DeactivateAmeliaDB() {
        MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ControlDynamicBone(false);
    }

    public void ActivateAmeliaDB() {
        MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ControlDynamicBone(true);
    }

	/// <summary>
	/// Called on every FixedUpdate, but it pushes the scene only on the first call where step is
	/// above zero. After that, the timing of each entry belongs to the DialogueManager.
	/// </summary>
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
			// The scene is set up behind the black screen: the music fade, the player's facing,
			// the repositioning and the camera setup are all queued before FadeOut in the Start
			// block.
			manager.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			manager.push(new DialogueFunction(MusicFade));

			manager.push(new DialogueWait(10));

			manager.push(new DialogueFunction(PlayerFaceRight));

			//Wait while cutscene mechanism starts
			manager.push(new DialogueWait(70));

			//Repositions to make things look better
			manager.push(new DialogueWait(70));
			manager.push(new DialogueWait(70));
			manager.push(new DialoguePositionObject(MainScr.PlayerObj, SemillaCutPos2.transform.position));
			manager.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1, 0f));

			//Initial Positions and Animations
			manager.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));
			manager.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, MinoriaCutPos.transform.position));
			// The camera first follows camOffset4 with -1 and then switches to camOffset with 4.
			// The one-unit wait keeps the two follow entries from being issued back to back.
			manager.push(new DialogueCamFollow(MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().camOffset4, -1f));
			manager.push(new DialogueWait(1));
			manager.push(new DialogueCamFollow(MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().camOffset, 4f));
			manager.push(new DialogueFunction(CameraZoom,2f, 50f));
			manager.push(new DialogueFunction(DeactivateAmeliaDB));

			//Start
			manager.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			manager.push(new DialogueFunction(MusicControl, 6));
			// Skipping is allowed only from this point, after the actors are placed and the
			// fade-out has been queued.
			manager.push(new DialogueFunction(AllowSkipTrue));

			//Animation, Camera and Velocity. Outside the gate
			manager.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1f));
			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Run", -1, 0f));
			manager.push(new DialogueFunction(ShakeScreen, 480f, 40f));
			manager.push(new DialogueNPCVelocity(MainScr.NPCMinoriaObj, -0.075f, 0f));
			manager.push(new DialoguePlaySound(GetComponent<AudioSource>(), FwooshSFX));

			//Waiting while it goes further, till the wall begin to change
			manager.push(new DialogueWait(240));

			//Camera and Animation Changes, Zooming out
			manager.push(new DialogueCamFollow(MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().camOffset, 4f));
			manager.push(new DialogueFunction(PlayCamTransitionFX));
			manager.push(new DialoguePlaySound(GetComponent<AudioSource>(), FwooshSFX));
			manager.push(new DialogueFunction(CameraZoom, 1.5f, 50f));

			//Normal Running and final Camera Change
			manager.push(new DialogueWait(40));
			manager.push(new DialogueFunction(PlayCamTransitionFX));
			manager.push(new DialoguePlaySound(GetComponent<AudioSource>(), FwooshSFX));
			manager.push(new DialogueFunction(CameraZoom, 1.25f, 50f));

			//Change of velocity in the end
			manager.push(new DialogueWait(40));

			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Run2", -1, 0f));
			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Run", -1, 0f));

			//Reaching the player, zooming out
			//Reposition needed for extra precision
			manager.push(new DialogueFunction(PlayCamTransitionFX));
			manager.push(new DialoguePlaySound(GetComponent<AudioSource>(), FwooshSFX));
			manager.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, MinoriaCutPos2.transform.position));
			manager.push(new DialogueCamFollow(MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().camOffset4, -1f));
			manager.push(new DialogueFunction(CameraZoom,1f, 50f));

			//Slow-mo moment, zoom more, flash
			manager.push(new DialogueWait(120));
			manager.push(new DialogueFunction(PlayCamTransitionFX));
			manager.push(new DialoguePlaySound(GetComponent<AudioSource>(), FwooshSFX));
			manager.push(new DialogueFunction(CameraZoom, 2f, 50f));

			// FlashFX and SetLight2 take effect together at the flash. Both are undone only in
			// PostCutsceneSequence.
			manager.push(new DialogueActivateObject(FlashFX));
			manager.push(new DialogueFunction(SetLight2));

			//Hit a wall
      //Hit the chain and devoir idle

      manager.push(new DialogueWait(60));

			manager.push(new DialogueCamFollow(MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().camOffset, 1f));
			// Velocity is cleared here, which ends the run started by the earlier
			// DialogueNPCVelocity entry.
			manager.push(new DialogueNPCVelocity(MainScr.NPCMinoriaObj, 0f, 0f));

			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Run2", -1, 0f));
			manager.push(new DialoguePlaySound(GetComponent<AudioSource>(), flashsfx));

			manager.push(new DialogueFunction(MusicFade));

			manager.push(new DialogueFunction(ShakeScreen, 50f, 8f));

			manager.push(new DialogueWait(240));

			// Bone control comes back on only after the 240-unit hold that follows the impact.
			manager.push(new DialogueFunction(ActivateAmeliaDB));

			manager.push(new DialogueFunction(CameraZoom,2.25f, 50f));

			// Same pattern as the opening camera: CamPos3 is held for one wait entry before the
			// camera follows CamPos1.
			manager.push(new DialogueCamFollow(CamPos3, -1f));
			manager.push(new DialogueWait(1));
			manager.push(new DialogueCamFollow(CamPos1, 1f));

			manager.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, 1f));
			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "MinoriaDown2", -1, 0f));

			manager.push(new DialogueActivateObject(MainScr.NPCLisObj));
			manager.push(new DialoguePositionObject(MainScr.NPCLisObj, LisCutPos.transform.position));
			manager.push(new DialogueAnimPlay(MainScr.NPCLisObj.GetComponent<Animator>(), "CutsceneIdle", -1, 0f));

			manager.push(new DialogueActivateObject(MainScr.NPCFranObj));
			manager.push(new DialoguePositionObject(MainScr.PlayerObj, SemillaCutPos.transform.position));
			manager.push(new DialoguePositionObject(MainScr.NPCFranObj, FranCutPos.transform.position));

			manager.push(new DialogueActivateObject(MainScr.NPCDevoirObj));
			manager.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1f));
			manager.push(new DialogueNPCFacing(MainScr.NPCDevoirObj, -1f));

			
			manager.push(new DialogueWait(1));

			// Devoir is activated and turned before the wait, and is moved onto DevoirCutPos only
			// after it.
			manager.push(new DialoguePositionObject(MainScr.NPCDevoirObj, DevoirCutPos.transform.position));

			manager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "IdleNormal", -1, 0f));

			//Slightly wait...
			manager.push(new DialogueWait(180));

			//Start Chat
			manager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));

			// Each Devoir or Lis text is preceded by a DialogueAnimMouth entry for that speaker.
			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia01"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueTextWait(MainScr.GetString("lisboss_dia02"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), 30f, true, true, true));

			manager.push(new DialogueText(MainScr.GetString("lisboss_dia03"),  MainScr.NPCMinoriaObj, new Vector2(0f, 1.5f), true, true));

			manager.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1, 0f));
			manager.push(new DialoguePlaySound(GetComponent<AudioSource>(), stepsfx));
			manager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "Stepping", -1, 0f));

			manager.push(new DialogueWait(50));
			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "MinoriaHurt", -1, 0f));
			manager.push(new DialogueWait(60));

			//Start Chat
			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia03b"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueWait(90));
			manager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "SteppingLook", -1, 0f));
			manager.push(new DialogueWait(30));

			manager.push(new DialogueNPCFacing(MainScr.NPCLisObj, -1f));
			manager.push(new DialogueAnimPlay(MainScr.NPCLisObj.GetComponent<Animator>(), "Idle (1)", -1, 0f));
			manager.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "BattleIdle", -1, 0f));


			manager.push(new DialogueCamFollow(CamPos2, 4f));
			manager.push(new DialogueFunction(CameraZoom, 4f, 0.1f));

			manager.push(new DialogueWait(60));

			manager.push(new DialogueFunction(MusicControl, 5));

			//Start Chat
			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueTextWait(MainScr.GetString("lisboss_dia04"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), 60f, true, true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia05"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia06"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia07"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia08"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia09"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia10"),  MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia11"),  MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), true, true));


			manager.push(new DialogueAnimMouth(MainScr.NPCLisObj));
			manager.push(new DialogueText(MainScr.GetString("lisboss_dia12"),  MainScr.NPCLisObj, new Vector2(0f, 2.5f), true, true));

			manager.push(new DialogueFunction(MusicFade));


			//End
			manager.push(new DialogueFunction(ManageStep, 0));

			manager.push(new DialogueWait(5, true));

			// init starts the queued entries. Setting checks[0] right after keeps later
			// FixedUpdate calls from pushing the whole scene again.
			manager.init();
			checks[0] = true;
		}

		// checks[5] limits EndCutscene to one call, even though step stays above 30 on later
		// steps.
		if(step > 30 && !checks[5]){
			EndCutscene();
			checks[5] = true;
		}
	}

	protected override void PostCutsceneSequence () {
		if(cutsceneOver){
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so the counter grows by 60 per
			// second. For example, a 0.02 s step adds 1.2 per call, and passing 120 takes about
			// two seconds after cutsceneOver turns true.
			endCutsceneStep += 60f * Time.deltaTime;
		}

		// Teardown undoes the scene's state: light, music, fade and letterbox, camera target,
		// Minoria's cutscene properties, and the other NPCs sent back through ResetToOOB.
		if(endCutsceneStep > 120f){
			ResetLight();

			MusicFade();

			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;

			//Reset camera
			MainScr.CameraScript2D.ResetCamera();
			// ResetCamera runs first, and then the static follow target is pointed back at the
			// player.
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;

			MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ResetCutsceneProperties();
			MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().facingDirection = new Vector3(1, 0, 0);

			// Only x and y come from the battle marker; Minoria keeps her current z, and the
			// player and boss are placed the same way below.
			MainScr.NPCMinoriaObj.transform.position = new Vector3(MinoriaBattlePos.transform.position.x, MinoriaBattlePos.transform.position.y, MainScr.NPCMinoriaObj.transform.position.z);

      // Minoria is left in MinoriaDown2, the same pose the queue gave her after the impact.
      MainScr.NPCMinoriaObj.GetComponent<Animator>().Play("MinoriaDown2", -1, 0f);

			MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
			MainScr.NPCLisObj.GetComponent<LisNPCProperties>().ResetToOOB();
			MainScr.NPCDevoirObj.GetComponent<DevoirNPCProperties>().ResetToOOB();


			MainScr.PlayerObj.transform.position = new Vector3(PlayerBattlePos.transform.position.x, PlayerBattlePos.transform.position.y, MainScr.PlayerObj.transform.position.z);
			BossObj.transform.position = new Vector3(BossBattlePos.transform.position.x, BossBattlePos.transform.position.y, BossObj.transform.position.z);

			FlashFX.transform.gameObject.SetActive(false);
			MainScr.GameHUDObj.transform.gameObject.SetActive(true);

			// The HUD is re-enabled and sys_cutscene is cleared before the boss is woken.
			MainScr.sys_cutscene = 0;
			PlayerFaceRight();

			ActivateAmeliaDB();

			// BossObj must carry LissetteBehaviour and CommonEnemy. It is shown in Idle (1), the
			// state queued for Lis's NPC, and its CommonEnemy flags are set to unpaused, alerted
			// and not invincible.
			BossObj.SetActive(true);
			BossObj.GetComponent<LissetteBehaviour>().anim.Play("Idle (1)", -1, 0f);
			BossObj.GetComponent<CommonEnemy>().pause_ai = false;
			BossObj.GetComponent<CommonEnemy>().alert = true;
			BossObj.GetComponent<CommonEnemy>().invincible = false;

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
