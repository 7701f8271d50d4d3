/*
 * Plays a one-time library cutscene, then warps the player into the Library scene. FixedUpdate
 * runs two phases every tick: MainCutsceneSequence queues the whole scripted timeline into the
 * DialogueManager once step turns positive and calls EndCutscene once step passes 30, and
 * PostCutsceneSequence waits 120 units after cutsceneOver before restoring light, NPCs and HUD and
 * loading the map. The checks array holds one-shot flags so each stage runs once. With save event
 * 92 set, the object removes itself in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LibraryCutscene1 : BaseCutscene
{
	public GameObject PlayerPosRef;
	public GameObject FranPosRef;
	public GameObject MinoriaPosRef;
	public ParticleSystem FlashFx;
	public AudioClip[] sounds;
	AudioSource audioSource;

	void Awake() {
		main = MainScr.MainObj;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		// 32 one-shot flags; this sequence uses indexes 0 and 5.
		checks = new bool[32];
		audioSource = GetComponent<AudioSource>();

		if (GameData.current.MomoEvent[92] == 1)
			Destroy(gameObject);
	}

	void Flash() {
		FlashFx.Play();
	}

	public void SetLight2() {
		// Sets the global character light direction for the scene; ResetLight restores it in the
		// post sequence.
		Shader.SetGlobalVector("_CharLightVector", new Vector4(-1f, 0.1f, -1f, 0f));
  }

	public void ResetLight() {
		MainScr.ResetLight();
	}

	public void DeactivateAmeliaDB() {
		MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ControlDynamicBone(false);
	}

	public void ActivateAmeliaDB() {
		MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ControlDynamicBone(true);
	}
	

	private void MainCutsceneSequence() {
		if (active)
			CheckSkip();
		

		/// Fran and Minoria walks in, then goes to Player. Flash back
		if (step > 0f && !checks[0]) {
			// Entries run in push order: a fade while NPCs and player are placed and the camera
			// set, another fade, a line from Minoria, all three walking left for 420 wait units, a
			// staggered stop, then a flash and a final fade.
			DialogueManager d = main.GetComponent<DialogueManager>();
			Vector3 vzero = new Vector3 (0, 0, 0);
			// Player walk speed passed to PlayerVelocity, then set back to 0 when the walk ends.
			float velPlayer = -0.5f;

			d.push(new DialogueFunction (ManageStep, 1));
			d.push(new DialogueFunction (SetLight2));
			d.push(new DialogueFunction (FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			d.push(new DialogueFunction (MusicFade));
			d.push(new DialogueWait (70));

			d.push(new DialogueWait(70));
			d.push(new DialogueWait(70));

			d.push(new DialogueActivateObject (MainScr.NPCFranObj));
			d.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPosRef.transform.position));
			d.push(new DialogueNPCFacing(MainScr.NPCFranObj, -1f));
			d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
			d.push(new DialogueActivateObject (MainScr.NPCMinoriaObj));
			d.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, MinoriaPosRef.transform.position));
			d.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1f));
			d.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Idle"));

			d.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
			d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator> (), "PlayerIdle"));
			d.push(new DialogueFunction(PlayerFaceLeft));
			d.push(new DialogueFunction(CameraZoom, 2.25f, 5));
			d.push(new DialogueCamFollow(MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().camOffset3));
			d.push(new DialogueFunction (FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			// Minoria's dynamic bones stay off for the scene and are turned back on by
			// ActivateAmeliaDB in the post sequence.
			d.push(new DialogueFunction(DeactivateAmeliaDB));
			d.push(new DialogueFunction (MusicControl, 21));

			// Skipping is allowed only from here, after the setup entries have run.
			d.push(new DialogueFunction(AllowSkipTrue));
			
			d.push(new DialogueWait (80));
			d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			d.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d.push(new DialogueText(MainScr.GetString("min_dia09_2"), MainScr.NPCMinoriaObj));
			d.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "IdleToWalk"));
			d.push(new DialogueNPCVelocity(MainScr.NPCMinoriaObj, -0.01f, 0));

			d.push(new DialogueWait (40));
			d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Walk"));
			d.push(new DialogueNPCVelocity(MainScr.NPCFranObj, -0.01f, 0));
			d.push(new DialogueWait (25));
			d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "CutsceneWalk"));

			d.push(new DialogueFunction(PlayerVelocity, velPlayer));
			d.push(new DialogueWait (420));
			
			d.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Idle"));
			d.push(new DialogueNPCVelocity(MainScr.NPCMinoriaObj, 0, 0));
			d.push(new DialogueWait (40));
			d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
			d.push(new DialogueNPCVelocity(MainScr.NPCFranObj, 0, 0));
			d.push(new DialogueWait (25));
			d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
			d.push(new DialogueFunction(PlayerVelocity, 0f));
			d.push(new DialogueFunction(MusicFade));
			d.push(new DialogueWait (180));

			d.push(new DialogueFunction(Flash));
			d.push(new DialogueWait (20));
			d.push(new DialogueFunction (FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			d.push(new DialogueWait (120));
			d.push(new DialogueWait (20));


			// ManageStep(1) at the start and ManageStep(0) here bracket the queued timeline.
			d.push (new DialogueFunction (ManageStep, 0));
			d.push(new DialogueWait (5, true));

			d.init ();
			checks [0] = true;
		}

		// checks[5] makes EndCutscene run once.
		if (step > 30 && !checks[5]) {
			EndCutscene ();
			checks [5] = true;
		}
	}

	void PostCutsceneSequence() {
		if (cutsceneOver)
			endCutsceneStep += 60f*Time.deltaTime;

		// endCutsceneStep grows by 60 per second, so this runs about two seconds after
		// cutsceneOver; Destroy at the end stops it from repeating.
		if (endCutsceneStep > 120f) {
			
			ResetLight();
			CutsceneLetterBox.active = false;
			var sceneName = SceneManager.GetActiveScene ().name;
			// Records this scene and a position at x 240 so LibraryWarpNPC can send the player
			// back here.
			LibraryWarpNPC.LibraryWarpReturnScene = sceneName;
			LibraryWarpNPC.LibraryWarpReturnPos = new Vector3 (240, MainScr.PlayerObj.transform.position.y, -100);
     
			
			ActivateAmeliaDB();
			PlayerFaceLeft();
			MainScr.NPCFranObj.GetComponent<FranNPCProperties> ().ResetToOOB ();
			MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties> ().ResetToOOB ();
			MainScr.GameHUDObj.transform.gameObject.SetActive(true);

			MainScr.sys_cutscene = 0;
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 1f;
			CutsceneBlackScreen.fade = true;
			WarpToLibrary();
			Destroy (gameObject);
		}
	}
	void WarpToLibrary() {
		DebugMapSelector.debugOption = false;
		DebugMapSelector.sc_load_name = "Library";
		// Spawn point in the Library scene; the player is stopped and locked before LoadMap so it
		// stays put during loading.
		DebugMapSelector.spawn_pos = new Vector3(218f, 29f, -100f);
		p3d.ClearVelocities(true);
		p3d.LockedPosition = true;
		MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();
		MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
	}



	void FixedUpdate() {
		MainCutsceneSequence ();
		PostCutsceneSequence ();
	}
}
