/*
 * Plays a castle scene between the Minoria and Poeme NPCs. It swaps the level layout and
 * post-processing profile while the screen is black, and swaps them back at the end. The script is
 * queued once on the shared DialogueManager when step becomes positive. The script ends by fading
 * back to black, so PostCutsceneSequence can restore the layout, move the player, reset both NPCs
 * and the music, set flag 233 and destroy this object unseen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;

public class CastleCutscene : BaseCutscene
{
	#region VARS

	public GameObject PlayerPosRef;
	/// <summary>
	/// Position the player is placed at once the cutscene ends, kept apart from the in-scene spot
	/// PlayerPosRef.
	/// </summary>
	public GameObject PlayerPosRefPos;
	public GameObject AmeliaPos;
	public GameObject PoemePos;
	public GameObject camPos;
	public GameObject camPos2;
	
	/// <summary>
	/// Alternative level layouts; exactly one is active at a time, toggled by SceneSwitch1 and
	/// SceneSwitch2.
	/// </summary>
	public GameObject CastleHLayout;
	public GameObject CastleYLayout;
	
	/// <summary>
	/// ppp2 is applied to the main camera during the scene, and ppp1 is put back afterwards.
	/// </summary>
	public PostProcessingProfile ppp1;
	public PostProcessingProfile ppp2;
	
	#endregion
	#region CONSTS

	#endregion

	#region INITS
	void Awake()
	{
		main = MainScr.MainObj;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		checks = new bool[32];
	}
	#endregion
	#region CUTSCENE_MANAGE

	/// <summary>
	/// SceneSwitch1 and SceneSwitch2 are exact inverses: each sets the active layout and the
	/// camera's post-processing profile.
	/// </summary>
	void SceneSwitch1()
	{
		CastleHLayout.transform.gameObject.SetActive(false);
		CastleYLayout.transform.gameObject.SetActive(true);
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = ppp2;
	}
	
	void SceneSwitch2()
	{
		CastleHLayout.transform.gameObject.SetActive(true);
		CastleYLayout.transform.gameObject.SetActive(false);
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = ppp1;
	}
	
	void MainCutsceneSequence()
	{
		if (active)
		{
			CheckSkip();
		}

		if (step > 0 && !checks[0])
		{

			DialogueManager manager = main.GetComponent<DialogueManager>();
			Vector3 empty_v = new Vector3(0, 0, 0);

			// BEGIN CUTSCENE
			manager.push(new DialogueFunction(ManageStep, 1));
			// An extra 160-tick wait runs before the fade-in starts.
			manager.push(new DialogueWait(160));
			manager.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			manager.push(new DialogueFunction(MusicFade));
			manager.push(new DialogueWait(70));
			manager.push(new DialogueWait(70));
			manager.push(new DialogueWait(70));
			// The layout swap is queued after the three waits, so it happens while the screen is
			// black.
			manager.push(new DialogueFunction(SceneSwitch1));
			manager.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));
			manager.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, AmeliaPos.transform.position));
			manager.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaWithPoeme", -1));
			manager.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, 1));
			manager.push(new DialogueActivateObject(MainScr.NPCPoemeObj));
			manager.push(new DialoguePositionObject(MainScr.NPCPoemeObj, PoemePos.transform.position));
			manager.push(new DialogueAnimPlay(MainScr.NPCPoemeObj.GetComponent<Animator>(), "CastleCut1", -1));
			manager.push(new DialogueNPCFacing(MainScr.NPCPoemeObj, 1));
			manager.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
			manager.push(new DialogueFunction(PlayerFaceRight));
			manager.push(new DialogueFunction(CameraZoom, 2.25f, 5f));
			manager.push(new DialogueCamFollow(camPos));
			// The camera starts on camPos and, one tick later, switches to camPos2 with an extra
			// argument of 1f.
			manager.push(new DialogueWait(1));
			manager.push(new DialogueCamFollow(camPos2, 1f));
			manager.push(new DialogueWait(90));
			manager.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			manager.push(new DialogueFunction(AllowSkipTrue));

			manager.push(new DialogueWait(90));
			manager.push(new DialogueWait(90));

			manager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));

			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("poememino_dia01"), MainScr.NPCMinoriaObj, new Vector2(0f, 1f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCPoemeObj));
			manager.push(new DialogueText(MainScr.GetString("poememino_dia02"), MainScr.NPCPoemeObj, new Vector2(-0.4f, 1.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCPoemeObj));
			manager.push(new DialogueText(MainScr.GetString("poememino_dia03"), MainScr.NPCPoemeObj, new Vector2(-0.4f, 1.5f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("poememino_dia04"), MainScr.NPCMinoriaObj, new Vector2(0f, 1f), true, true));
			manager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			manager.push(new DialogueText(MainScr.GetString("poememino_dia05"), MainScr.NPCMinoriaObj, new Vector2(0f, 1f), true, true));
			// Poeme's animation changes, and 130 ticks pass before her last line.
			manager.push(new DialogueAnimPlay(MainScr.NPCPoemeObj.GetComponent<Animator>(), "CastleCut2", -1));
			manager.push(new DialogueWait(130));
			manager.push(new DialogueAnimMouth(MainScr.NPCPoemeObj));
			manager.push(new DialogueText(MainScr.GetString("poememino_dia06"), MainScr.NPCPoemeObj, new Vector2(-0.4f, 1.5f), true, true));
			
			manager.push(new DialogueWait(120));
				
			// Fades back to black before step is released, so the end-of-scene teleports and
			// layout swap in PostCutsceneSequence happen out of view.
			manager.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			manager.push(new DialogueFunction(ManageStep, 0));
			manager.push(new DialogueWait(5, true));

			manager.init();

			checks[0] = true;
		}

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
			endCutsceneStep += 60f * Time.deltaTime;
		}
		// Runs about two seconds after cutsceneOver becomes true, counting 60 per second.
		if (endCutsceneStep > 120)
		{
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			SceneSwitch2();
			// The player is placed at PlayerPosRefPos's x and y with z fixed at -100.
			MainScr.PlayerObj.transform.position = new Vector3(PlayerPosRefPos.transform.position.x, PlayerPosRefPos.transform.position.y, -100);
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
			PlayerFaceRight();
			// Both NPCs are sent back out of bounds before the HUD returns.
			MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ResetToOOB();
			MainScr.NPCPoemeObj.GetComponent<PoemeNPCProperties>().ResetToOOB();	
			
			MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(4, true, true);

			MainScr.GameHUDObj.transform.gameObject.SetActive(true);
			MainScr.sys_cutscene = 0;

			GameData.SetFlag(233, 1);
			
			GameObject.Destroy(transform.gameObject);
		}
	}
	#endregion
	#region UNITY_FUNCS
	void FixedUpdate()
	{
		MainCutsceneSequence();
		PostCutsceneSequence();
	}
	#endregion
}
