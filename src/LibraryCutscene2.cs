/*
 * Plays a one-time scripted scene in which the player, Fran and Minoria are placed at marker
 * objects and talk, then restores normal play. FixedUpdate runs two stages on every physics tick.
 * MainCutsceneSequence queues the whole script into the DialogueManager once step is positive, and
 * calls EndCutscene once step passes 30. PostCutsceneSequence then counts a short delay after
 * cutsceneOver, restores the camera, HUD, music and warp, writes story flags and destroys this
 * object. The inherited step, checks and cutsceneOver fields carry state between the two stages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LibraryCutscene2 : BaseCutscene {

	//References
	public GameObject Warp;
	/// <summary>
	/// Spawned twice during the talk, at EmoteOffset from the Fran marker and from the player
	/// marker.
	/// </summary>
	public GameObject EmotePrefab;
	public GameObject PlayerPosRef;
	public GameObject FranPosRef;
	public GameObject MinoPosRef;
	public GameObject CamPos;
	public GameObject CamPos2;

	/// <summary>
	/// Added to a marker position to place an emote 0.5 units right of it and 2.5 units above it; a
	/// marker at (10, 0, 0) gives (10.5, 2.5, 0).
	/// </summary>
	private Vector3 EmoteOffset = new Vector3 (0.5f, 2.5f, 0);

	public AudioClip[] sounds;


	private AudioSource audioSource;

	private void Awake(){
		main = MainScr.MainObj;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D> ();

		// One latch per one-shot action. MainCutsceneSequence uses index 0 for queuing the script
		// and index 5 for ending it, so each runs once even though it is polled every tick.
		checks = new bool[32];

		audioSource = GetComponent<AudioSource> ();



		// The scene has already been seen, so the warp is left usable and the cutscene object is
		// removed before it can start. PostCutsceneSequence calls GameData.SetFlag(92, 1) when it
		// finishes, and that is the index checked here.
		if (GameData.current.MomoEvent[92] == 1) {
			ActivateWarp ();
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Queued while the screen is blacked out, so the warp vanishes and the camera is freed from
	/// quadrant locking before the staged camera moves. PostCutsceneSequence turns quadrant locking
	/// back on.
	/// </summary>
	void DeactivateWarp(){
		Warp.transform.gameObject.SetActive(false);
		MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
		MainScr.CamMotherObj.GetComponent<CameraScript2D> ().disableLerping = false;
	}
	void ActivateWarp(){
		Warp.transform.gameObject.SetActive(true);
	}

	void MainCutsceneSequence(){


		//Check for skip
		if (active) {
			CheckSkip();
		}


		// The script is pushed as one block and started by d.init(). checks[0] stops the block
		// being queued again on later ticks while step stays above 0.
		if (step > 0 && !checks[0]) {
			DialogueManager d = main.GetComponent<DialogueManager> ();
			Vector3 v = new Vector3 (0, 0, 0);
			// ManageStep with 1 here and with 0 near the end brackets the script; the closing call
			// is queued after every line of dialogue.
			d.push(new DialogueFunction(ManageStep, 1));

			//Fade.
			d.push(new DialogueFunction(FadeInInstant));

			//Position characters.
			d.push(new DialoguePositionObject (MainScr.PlayerObj, PlayerPosRef.transform.position));
			d.push(new DialogueFunction(PlayerFaceRight));
			d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1));

			d.push(new DialogueFunction(DeactivateWarp));
			d.push (new DialogueFunction (FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdVerySlow));
			// Three 70-unit waits in a row give 210 units of wait while the very slow fade runs,
			// before the NPCs are placed.
			d.push(new DialogueWait(70));
			d.push(new DialogueWait(70));
			d.push(new DialogueWait(70));

			// Both NPCs are activated, moved onto their markers and given opposite facing values
			// (1 and -1) only after that wait.
			d.push(new DialogueActivateObject(MainScr.NPCFranObj));
			d.push(new DialoguePositionObject (MainScr.NPCFranObj, FranPosRef.transform.position));
			d.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
			d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle", -1));

			d.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));
			d.push(new DialoguePositionObject (MainScr.NPCMinoriaObj, MinoPosRef.transform.position));
			d.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1));
			d.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Idle", -1));

			// The zoom and both camera targets are queued before FadeOut, so the framing is set up
			// before the picture returns.
			d.push(new DialogueFunction (CameraZoom, 3.25f, 5.0f));
			d.push(new DialogueCamFollow(CamPos, -1));
			d.push(new DialogueWait(1));
			d.push(new DialogueCamFollow(CamPos2, 1));

			//Fade
			d.push (new DialogueFunction (FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdVerySlow));

			d.push (new DialogueFunction (MusicControl, 7));
				
			// Skipping is enabled only at this point in the queue, after staging and the fade-out
			// have been queued.
			d.push (new DialogueFunction (AllowSkipTrue));


			d.push(new DialogueWait(80));
			d.push(new DialogueWait(80));
			// Sets the voice for the lines that follow. Each DialogueAnimMouth comes before the
			// line of the character it animates; a few lines, such as min_dia07 and min_dia29, are
			// pushed without one.
			d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia11b"), MainScr.NPCMinoriaObj, new Vector2 (0, 2.5f), true));
			d.push(new DialogueWait(80));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia12b"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia13b"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueText(MainScr.GetString("min_dia15b"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueText(MainScr.GetString("min_dia16"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueTextWait(MainScr.GetString("min_dia17"), MainScr.NPCFranObj, new Vector2(0, 2.5f), 10.0f));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia18"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueText(MainScr.GetString("min_dia19"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia20"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia22"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia24"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueText(MainScr.GetString("min_dia25"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));

			d.push(new DialogueText(MainScr.GetString("min_dia07"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			// Two emotes appear 5 wait units apart at fixed marker offsets, not at the characters'
			// live positions. These match only because the characters were moved onto those
			// markers earlier.
			d.push(new DialogueCreateObject(EmotePrefab, FranPosRef.transform.position + EmoteOffset));
			d.push(new DialogueWait(5));
			d.push(new DialogueCreateObject(EmotePrefab, PlayerPosRef.transform.position + EmoteOffset));
			d.push (new DialogueWait (80));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia08"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia27"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueText(MainScr.GetString("min_dia26"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia28"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push(new DialogueText(MainScr.GetString("min_dia29"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia30"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia31"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueText(MainScr.GetString("min_dia32"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia33"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push(new DialogueText(MainScr.GetString("min_dia34"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));

			d.push (new DialogueAnimMouth (MainScr.NPCFranObj));
			d.push(new DialogueText(MainScr.GetString("min_dia35"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia36"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));
			d.push (new DialogueAnimMouth (MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia37"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), true));

			d.push (new DialogueWait (20));

			d.push(new DialogueFunction(ManageStep, 0));
			d.push(new DialogueWait(5, true));


			d.init();
			checks[0] = true; }

		// EndCutscene is called once, latched by checks[5].
		if (step > 30 && !checks[5]) {
			EndCutscene();
			checks[5] = true;
		}

	}

	void PostCutsceneSequence(){
		// endCutsceneStep gains 60 per second of frame time, so passing 120 takes about two
		// seconds after cutsceneOver becomes true.
		if (cutsceneOver) {
			endCutsceneStep += 60*Time.deltaTime;
		}

		if (endCutsceneStep > 120) {
			// Restores play: the screen fade is cleared at the slow speed, the letterbox is turned
			// off, music resumes, the warp is shown, and the camera is reset to follow the player
			// with the HUD shown.
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			MusicResume ();
			ActivateWarp();
			PlayerFaceRight ();
			MainScr.NPCFranObj.GetComponent<FranNPCProperties> ().ResetToOOB ();
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
			MainScr.GameHUDObj.transform.gameObject.SetActive(true);
			MainScr.sys_cutscene = 0;

			// Index 92 is the one Awake checks in MomoEvent; flags 9 and 10 are set to 5 and 3.
			GameData.SetFlag(92, 1);
			GameData.SetFlag(9, 5);
			GameData.SetFlag(10, 3);
			FranChatNotification.active = true;
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;

			// Destroying the object stops this block from running again on later ticks.
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Both stages are polled on every physics tick, with the main stage first.
	/// </summary>
	void FixedUpdate(){
		MainCutsceneSequence ();
		PostCutsceneSequence ();
	}

}
