/*
 * Plays a hot spring scene by building a script on the main object's DialogueManager in a single
 * tick and later tearing the scene back down. FixedUpdate calls MainCutsceneSequence, which pushes
 * fades, waits, player placement, lighting and camera moves; only while event 247 is 0 does it
 * also push the NPC's lines and a full-screen caption. When step exceeds 30, EndCutscene is
 * called. PostCutsceneSequence counts ticks while cutsceneOver is set and, past 120, restores
 * light, post-processing, camera, music and HUD, sets flag 247 to 1 and destroys the object.
 */
using UnityEngine;

public class HotSpringCutscene : BaseCutscene {
	public GameObject BlackScreen;
	public GameObject NPCFranObj;
	public GameObject PlayerPosRef;
	public GameObject PlayerPosRef2;
	public GameObject CamPos;
	public GameObject CamPos2;
	public AudioClip[] sounds;
	private AudioSource audioSource;

	public UnityEngine.PostProcessing.PostProcessingProfile ppp1;

	void Awake() {
		main = MainScr.MainObj;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		// One-shot guards for the sequence; only indexes 0 and 5 are used here.
		checks = new bool[32];
		audioSource = this.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Clears the profile on both cameras, while EnablePostProcess puts ppp1 back on the main
	/// camera only.
	/// </summary>
	public void DisablePostProcess() {
		MainScr.MainCameraObj.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = null;
		MainScr.PerspectiveCameraObj.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = null;
	}

	public void EnablePostProcess() {
		MainScr.MainCameraObj.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = ppp1;
	}

	void ActivateBS() {
		BlackScreen.transform.gameObject.SetActive(true);
	}

	void DeActivateBS() {
		BlackScreen.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// The camera's quadrant lock is released while the NPC is shown and set again in
	/// DeActivateNPCs, so the two calls go together.
	/// </summary>
	void ActivateNPCs() {
		MainScr.CamMotherObj.GetComponent<CameraScript2D> ().lockToQuadrants = false;
		NPCFranObj.transform.gameObject.SetActive(true);
	}

	void DeActivateNPCs() {
		MainScr.CamMotherObj.GetComponent<CameraScript2D> ().lockToQuadrants = true;
		NPCFranObj.transform.gameObject.SetActive(false);
	}

	public void SetLight2() {
		// Overwrites the global shader vector _CharLightVector; restoring it is left to
		// MainScr.ResetLight through ResetLight.
		Shader.SetGlobalVector("_CharLightVector", new Vector4(-0.22f, 0.6f, -2.66f, 0));
	}

	public void ResetLight() {
		MainScr.ResetLight();
	}

	void MainCutsceneSequence() {
		// Skip input is checked every tick while active, separately from the one-time script build
		// below.
		if (active) {
			CheckSkip();
		}

		//Step 1: Hop into the cutscene script
		if (step > 0 && checks[0] == false) {
			// The whole script is pushed in this one tick and started by init; checks[0] stops it
			// from being built again on later ticks.
			DialogueManager dm = main.GetComponent<DialogueManager>();
			Vector3 outputEmpty = new Vector3(0f,0f,0f);
			//--------------------------------------------
			dm.push(new DialogueFunction(ManageStep, 1)); //Cutscene Step 1
			dm.push(new DialogueFunction(MusicFade));
			dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdVerySlow));
			dm.push(new DialogueWait(340));
			// The player move, lighting change and NPC activation come after the fade and the 340
			// wait, so they happen behind the dark screen.
			dm.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
			dm.push(new DialogueFunction(SetLight2));
			dm.push(new DialogueFunction(ActivateNPCs));
			dm.push(new DialogueFunction(PlayerFaceRight));
			dm.push(new DialogueFunction(CameraZoom, 1.8f, 200f));
			dm.push(new DialogueWait(80));
			dm.push(new DialogueWait(80));
			dm.push(new DialogueCamFollow(CamPos, -1f));
			dm.push(new DialogueCamFollow(CamPos2, 1f));
			dm.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			// Flag 247 is set to 1 at teardown, so the dialogue and caption play only on the first
			// run; later runs just fade, place the player and return.
			if (GameData.current.MomoEvent[247] == 0) {
				dm.push(new DialogueFunction(MusicControl, 18));
				dm.push(new DialogueFunction(AllowSkipTrue));

				dm.push(new DialogueWait(80));
				dm.push(new DialogueWait(80));

				// TALKING

				dm.push (new DialogueVoice (MainScr.GetVoice (Voice.Girl1)));
				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia01"), NPCFranObj, new Vector2(0, 2.5f), true, true));	

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia02"), NPCFranObj, new Vector2(0, 2.5f), true, true));	

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia03"), NPCFranObj, new Vector2(0, 2.5f), true, true));	

				dm.push(new DialogueWait(70));

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia04"), NPCFranObj, new Vector2(0, 2.5f), true, true));	

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia05"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia06"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia07"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia08"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia09"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia10"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push(new DialogueWait(70));

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia11"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia12"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia13"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia14"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push (new DialogueAnimMouth (MainScr.NPCFranObj));
				dm.push (new DialogueText (MainScr.GetString ("spring_dia15"), NPCFranObj, new Vector2(0, 2.5f), true, true));			

				dm.push(new DialogueFunction(MusicFade));

				// END TALKING

				dm.push(new DialogueWait(80));
				dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
				dm.push (new DialogueWait (70));
				dm.push (new DialogueWait (70));
				dm.push (new DialogueWait (70));
				// For the closing caption, the fade is cut instantly, post-processing is removed
				// and BlackScreen is shown, and the text is given 240.
				dm.push(new DialogueFunction(FadeOutInstant));
				dm.push(new DialogueFunction(DisablePostProcess));
				dm.push(new DialogueFunction(ActivateBS));
				dm.push(new DialogueTextCutscene(MainScr.GetString("spring_dia16"), 240f, 0));

				// TALKING END

				dm.push(new DialogueFunction(FadeInInstant));
				dm.push(new DialogueFunction(DeActivateBS));
			}
			// Both branches end the same way, resetting the step through ManageStep and then
			// waiting a final 5.
			dm.push(new DialogueFunction(ManageStep, 0));
			dm.push(new DialogueWait(5,true));
			dm.init();
			checks[0] = true;
		}
		// Runs once when step passes 30, and checks[5] keeps EndCutscene from being called again.
		if (step > 30 && checks [5] == false) {
			EndCutscene();
			checks [5] = true;
		}
	}

	void PostCutsceneSequence() {
		if (cutsceneOver) {
			// Advances 60 per second, so the teardown below comes about two seconds after
			// cutsceneOver is set.
			endCutsceneStep += 60f * Time.deltaTime;
		}

		if (endCutsceneStep > 120) {
			// Undoes the setup in one tick: fade, letterbox, light, post-processing, NPC and
			// camera lock, and black screen.
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			ResetLight();
			EnablePostProcess();
			DeActivateNPCs();
			DeActivateBS();
			PlayerFaceRight();
			// The player is moved to PlayerPosRef2 on x and y only, keeping the current z.
			MainScr.PlayerObj.transform.position = new Vector3(PlayerPosRef2.transform.position.x, PlayerPosRef2.transform.position.y, MainScr.PlayerObj.transform.position.z);
			MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(9, true, true);
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
			MainScr.GameHUDObj.transform.gameObject.SetActive(true);
			MainScr.sys_cutscene = 0;
			// The flag is set before Destroy, so a reload skips the dialogue branch.
			GameData.SetFlag(247, 1);
			Destroy(this.gameObject);
		}

	}

	void FixedUpdate() {
		MainCutsceneSequence();
		PostCutsceneSequence();
	}
}
