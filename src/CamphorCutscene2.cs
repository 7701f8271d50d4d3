/*
 * Plays a one-off scene with the Camphor and Fran NPCs, driven from FixedUpdate. Once step becomes
 * positive, MainCutsceneSequence pushes the whole script onto the shared DialogueManager and
 * starts it. The script repositions the player and both NPCs, sets camera and music, and then runs
 * their conversation. The checks flags make the queueing block and the EndCutscene call each run
 * once. After cutsceneOver is set, PostCutsceneSequence waits about two seconds, then restores
 * HUD, camera and music, records flag 251 and destroys this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamphorCutscene2 : BaseCutscene
{
	#region VARS
	/// <summary>
	/// Marker objects whose world positions are read at the moment the script is queued, so moving
	/// them afterwards has no effect on this run.
	/// </summary>
	public GameObject PlayerPosRef;
	public GameObject FranPosRef;
	public GameObject CamphorPosRef;
	/// <summary>
	/// Camera follow target for the cutscene; the camera is pointed back at the player in
	/// PostCutsceneSequence.
	/// </summary>
	public GameObject camPos;
	#endregion
	#region CONSTS
	#endregion

	#region INITS
	/// <summary>
	/// Caches the main object and the player's controller. checks holds run-once flags, and only
	/// indices 0 and 5 are used here.
	/// </summary>
	void Awake()
	{
		main = MainScr.MainObj;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		checks = new bool[32];
	}
	#endregion
	#region CUTSCENE_MANAGE
	void MainCutsceneSequence()
	{
		if (active)
		{
			// Skip input is polled every tick while active. The AllowSkipTrue entry further down
			// decides from when a skip can take effect.
			CheckSkip();
		}

		// Without checks[0], the whole script would be pushed again on every FixedUpdate while
		// step stays positive.
		if (step > 0 && !checks[0])
		{

			DialogueManager manager = main.GetComponent<DialogueManager>();
			Vector3 empty_v = new Vector3(0, 0, 0);

			// BEGIN CUTSCENE
			manager.push(new DialogueFunction(ManageStep, 1));
			manager.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			manager.push(new DialogueFunction(MusicFade));
			// Three 70-tick waits, 210 ticks in all, pass before anything is moved.
			manager.push(new DialogueWait(70));
			manager.push(new DialogueWait(70));
			manager.push(new DialogueWait(70));
			// Each NPC is activated before being positioned, because CamphorNPCProperties.Start
			// deactivates the Camphor object.
			manager.push(new DialogueActivateObject(MainScr.NPCCamphorObj));
			manager.push(new DialoguePositionObject(MainScr.NPCCamphorObj, CamphorPosRef.transform.position));
			manager.push(new DialogueActivateObject(MainScr.NPCFranObj));
			manager.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPosRef.transform.position));
			manager.push(new DialogueAnimPlay(MainScr.NPCCamphorObj.GetComponent<Animator>(), "UpDog", -1));
			manager.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle", -1));
			manager.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
			// Player and both NPCs are turned to the same side (left, facing -1).
			manager.push(new DialogueFunction(PlayerFaceLeft));
			manager.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1));
			manager.push(new DialogueNPCFacing(MainScr.NPCFranObj, -1));
			manager.push(new DialogueNPCFacing(MainScr.NPCCamphorObj, -1));
			manager.push(new DialogueFunction(CameraZoom, 3f, 5f));
			manager.push(new DialogueCamFollow(camPos));
			manager.push(new DialogueFunction(MusicControl, 23));
			manager.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			// Skipping is enabled only after the scene has been laid out and the fade-out has been
			// queued.
			manager.push(new DialogueFunction(AllowSkipTrue));

			manager.push(new DialogueWait(90));

			manager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));

			// Every text line is preceded by a mouth animation on the same speaker. Camphor's
			// bubbles sit 2 units above her and Fran's sit 2.5 units above.
			manager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia22"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia23"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia24"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia25"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia26"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia27"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia28"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia29"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia30"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia31"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia32"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia33"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia34"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia35"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia36"), MainScr.NPCFranObj, new Vector2(0f, 2.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			manager.push(new DialogueText(MainScr.GetString("cam_dia37"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));

			// ManageStep(0) lets step run again once the dialogue is finished; the end check
			// further down waits for step to pass 30.
			manager.push(new DialogueFunction(ManageStep, 0));

			manager.push(new DialogueWait(5, true));

			// Nothing plays until init is called, after every entry has been pushed.
			manager.init();

			checks[0] = true;
		}

		// checks[5] keeps EndCutscene to a single call even though step stays above 30.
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
			// The counter is frame-rate independent: it grows by 60 per second, so the limit of
			// 120 is reached after about two seconds.
			endCutsceneStep += 60f * Time.deltaTime;
		}
		if (endCutsceneStep > 120)
		{
			// Fade speed is restored and the black screen and letterbox are cleared before control
			// returns to the player.
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			// Replaces the "UpDog" animation that was started during the script.
			MainScr.NPCCamphorObj.GetComponent<Animator>().Play("Idle", -1, 0);
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
			PlayerFaceRight();
			// Only Fran is sent back out of bounds; Camphor stays where the cutscene placed her.
			MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
			
			MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(10, true, true);

			MainScr.GameHUDObj.transform.gameObject.SetActive(true);
			MainScr.sys_cutscene = 0;

			// The flag is written before the object destroys itself. Destroying it ends both
			// sequences, so this block cannot repeat.
			GameData.SetFlag(251, 1);

			GameObject.Destroy(transform.gameObject);
		}
	}
	#endregion
	#region UNITY_FUNCS
	/// <summary>
	/// The main sequence is evaluated before the post sequence on each physics tick.
	/// </summary>
	void FixedUpdate()
	{
		MainCutsceneSequence();
		PostCutsceneSequence();
	}
	#endregion

}
