/*
 * Plays the ending as one dialogue queue: a bedroom conversation, a coronation scene, a closing
 * text card, then credits over a blurred mural. Awake caches shared objects and the main camera's
 * BlurOptimized component. MainCutsceneSequence builds the whole queue once step passes 0, using
 * the small scene-switch methods as queued calls, and it flags cutsceneOver when step rises above
 * 30. PostCutsceneSequence then counts to 120, grants an achievement and destroys this object.
 * FixedUpdate runs BlurUpdate and then both sequences on every physics step.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;

public class ChurchEndingCutscene : BaseCutscene
{
	/// <summary>
	/// Activated for each system text card, but a deactivation follows only the first one.
	/// </summary>
	public GameObject BlackBG;
	/// <summary>
	/// Markers that are read only for their positions or used as camera follow targets.
	/// </summary>
	public GameObject PlayerPosRef, FranPos, PlayerPosRef2, FranPos2, AmeliaPos, CamphorPos, camPos, camPos2, camPos3;

	// Event stuff
	public GameObject ForestScene, BedroomScene, CoronationScene;
	/// <summary>
	/// Shown only in the credits section, behind the blur.
	/// </summary>
	public GameObject MuralObj;

	/// <summary>
	/// Each profile is assigned to the main camera when its matching scene is enabled.
	/// </summary>
	public PostProcessingProfile bedroomPP, coronationPP;

	/// <summary>
	/// Guards the achievement so it is granted once, even if FixedUpdate runs PostCutsceneSequence
	/// again before the deferred Destroy takes effect.
	/// </summary>
	bool ach;

	void Awake()
	{
		main = MainScr.MainObj;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		// BlurOptimized comes from the standard image effects and is taken from the main camera.
		BlurFX = MainScr.MainCameraObj.GetComponent<BlurOptimized>();
		checks = new bool[32];
	}

	public void Credits()
	{
		// Only sets StaffRoll.active. It is queued as a DialogueFunction in the credits section.
		StaffRoll.active = true;
	}

	// Functions ----------------------

	void DisableForestScene()
	{
		// Clears event slot 275, hides the forest set and sets currentArea to 8, all in one queued
		// call.
		GameData.current.MomoEvent[275] = 0;
		ForestScene.transform.gameObject.SetActive(false);
		MainScr.currentArea = 8;
	}

	void DisableBedroomScene()
	{
		BedroomScene.transform.gameObject.SetActive(false);
		// Camphor is staged only in the bedroom scene, so she is reset when that set closes. Fran
		// and Minoria are repositioned instead.
		MainScr.NPCCamphorObj.GetComponent<CamphorNPCProperties>().ResetToOOB();
	}

	void DisableCoronationScene()
	{
		CoronationScene.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each Enable method shows its set and swaps the main camera's post-processing profile in the
	/// same call.
	/// </summary>
	void EnableBedroomScene()
	{
		BedroomScene.transform.gameObject.SetActive(true);
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = bedroomPP;
	}

	void EnableCoronationScene()
	{
		CoronationScene.transform.gameObject.SetActive(true);
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = coronationPP;
	}

	void ResetStuff()
	{
		// Queued after the closing text card, before the instant fade and the mural.
		MainScr.ResetAllNPCS();
	}

	// Cutscene Stuff

	void MainCutsceneSequence()
	{
		if (active) CheckSkip();

		// checks[0] makes the queue build once. All pushes and dialogue.init() happen in this
		// single call.
		if (step > 0 && !checks[0])
		{
			DialogueManager dialogue = main.GetComponent<DialogueManager>();

			dialogue.push(new DialogueFunction(ManageStep, 1));
			dialogue.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			dialogue.push(new DialogueFunction(MusicFade));
			// Three 70-unit waits give 210 units after the slow fade and the music fade start,
			// before the sets swap.
			dialogue.push(new DialogueWait(70));
            dialogue.push(new DialogueWait(70));
            dialogue.push(new DialogueWait(70));
            // The bedroom is enabled before the forest is disabled. Both happen between the slow
            // FadeIn and the later FadeOut.
            dialogue.push(new DialogueFunction(EnableBedroomScene));
			dialogue.push(new DialogueFunction(DisableForestScene));

			// Minoria is posed at AmeliaPos. Each NPC is activated, placed, animated and faced, in
			// that order.
			dialogue.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));
			dialogue.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, AmeliaPos.transform.position));
			dialogue.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "UpDog"));
			dialogue.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, 1));

			dialogue.push(new DialogueActivateObject(MainScr.NPCFranObj));
			dialogue.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPos.transform.position));
			dialogue.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
			dialogue.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));

			dialogue.push(new DialogueActivateObject(MainScr.NPCCamphorObj));
			dialogue.push(new DialoguePositionObject(MainScr.NPCCamphorObj, CamphorPos.transform.position));
			dialogue.push(new DialogueAnimPlay(MainScr.NPCCamphorObj.GetComponent<Animator>(), "Idle"));
			dialogue.push(new DialogueNPCFacing(MainScr.NPCCamphorObj, -1));

			dialogue.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
			dialogue.push(new DialogueFunction(PlayerFaceRight));
			dialogue.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
			// Setting camPos, waiting one unit, then following a second target recurs at each
			// scene start, so every pan begins from camPos.
			dialogue.push(new DialogueCamFollow(camPos));
			dialogue.push(new DialogueWait(1));
			dialogue.push(new DialogueCamFollow(camPos2, 1.0f));

			dialogue.push(new DialogueWait(240));
			dialogue.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			// BlackBG and a zoom of 3.25 frame the first system-voice card. BlackBG is hidden
			// again right after FadeInInstant.
			dialogue.push(new DialogueActivateObject(BlackBG));
			dialogue.push(new DialogueFunction(CameraZoom, 3.25f, 5.0f));
			dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
			dialogue.push(new DialogueTextCutscene(MainScr.GetString("enda_dia01"), 180.0f, true, 1));
			dialogue.push(new DialogueWait(120));
			dialogue.push(new DialogueFunction(FadeInInstant));
			dialogue.push(new DialogueDeactivateObject(BlackBG));
			dialogue.push(new DialogueCamFollow(camPos));
			dialogue.push(new DialogueWait(1));
			dialogue.push(new DialogueCamFollow(camPos2, 0.75f));
			dialogue.push(new DialogueFunction(MusicControl, 21));
			dialogue.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			dialogue.push(new DialogueWait(120));

			// The Girl1 voice is pushed once before the conversation. The next DialogueVoice is
			// the System one for the closing card.
			dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia02"), MainScr.NPCCamphorObj, new Vector2(0, 2.0f), 160.0f, true, true));

			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia03"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueWait(60));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia04"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia05"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia06"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia07"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia08"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia09"), MainScr.NPCCamphorObj, new Vector2(0, 2.0f), 160.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia10"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueWait(120));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia11"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueTextWait(MainScr.GetString("fran_dia08"), MainScr.NPCCamphorObj, new Vector2(0, 2.0f), 160.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia12"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 160.0f));
			dialogue.push(new DialogueWait(60));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia13"), MainScr.NPCCamphorObj, new Vector2(0, 2.0f), 160.0f));

			// Coronation Scene
			dialogue.push(new DialogueWait(60));
			// The coronation change mirrors the bedroom one: music fades, the camera eases back to
			// camPos, and 360 units of wait (120 plus 240) pass before the sets swap.
			dialogue.push(new DialogueFunction(MusicFade));
			dialogue.push(new DialogueCamFollow(camPos, 0.5f));
			dialogue.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			dialogue.push(new DialogueWait(120));
			dialogue.push(new DialogueWait(240));
            dialogue.push(new DialogueFunction(EnableCoronationScene));
			dialogue.push(new DialogueFunction(DisableBedroomScene));
			// Only the player and Fran are moved here. Minoria keeps her bedroom position, and
			// only her facing changes.
			dialogue.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef2.transform.position));
			dialogue.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPos2.transform.position));
			dialogue.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1));
			dialogue.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));
			dialogue.push(new DialogueFunction(PlayerFaceRight));
			dialogue.push(new DialogueCamFollow(camPos));
			dialogue.push(new DialogueWait(1));
			dialogue.push(new DialogueCamFollow(camPos3, 1.0f));
			dialogue.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			dialogue.push(new DialogueFunction(MusicControl, 0));
			dialogue.push(new DialogueWait(120));

			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			// Coronation lines pass 190 instead of 160 as the fourth argument.
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia14"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 190.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia15"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 190.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia16"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 190.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia17"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 190.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia18"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 190.0f));
			dialogue.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			dialogue.push(new DialogueTextWait(MainScr.GetString("enda_dia19"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f), 190.0f));
			dialogue.push(new DialogueWait(120));

			// Game Exits
			dialogue.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			dialogue.push(new DialogueWait(120));
			dialogue.push(new DialogueActivateObject(BlackBG));
			dialogue.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			dialogue.push(new DialogueWait(180));
			dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
			// The closing card passes 300 where the opening card passed 180.
			dialogue.push(new DialogueTextCutscene(MainScr.GetString("enda_dia20"), 300f, true, 1));
			dialogue.push(new DialogueWait(60));
			dialogue.push(new DialogueFunction(ResetStuff));
			dialogue.push(new DialogueFunction(FadeInInstant));
			// Credits

			dialogue.push(new DialogueFunction(CameraZoom, 4.5f, 5.0f));
			// Credits setup queues zoom 4.5, quadrant camera mode, the mural and a blur of 3.0,
			// all before the slow FadeOut.
			dialogue.push(new DialogueCamQuadrantTrue());
			dialogue.push(new DialogueActivateObject(MuralObj));
			dialogue.push(new DialogueFunction(ActivateBlur, 3.0f, 0.015f));
			dialogue.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			dialogue.push(new DialogueWait(120));

			dialogue.push(new DialogueFunction(Credits));
			dialogue.push(new DialogueWait(180));

			// Finish credits, stay in the mural for a bit
			dialogue.push(new DialogueFunction(ActivateBlur, 2.0f, 0.015f));
			dialogue.push(new DialogueWait(300));

			// Blur steps from 3.0 to 2.0 to 0.0. This last call passes 0.0015 as its second
			// argument, one tenth of the earlier 0.015.
			dialogue.push(new DialogueFunction(ActivateBlur, 0.0f, 0.0015f));
			// The 1080-unit wait is the final hold before ManageStep(0) closes the queue.
			dialogue.push(new DialogueWait(1080));

			dialogue.push(new DialogueFunction(ManageStep, 0));
			dialogue.push(new DialogueWait(5, true));

			dialogue.init();
			checks[0] = true;
		}
		
		// This sets cutsceneOver directly instead of calling EndCutscene, so no other end-of-scene
		// work is done here.
		if (step > 30 && !checks[5])
		{
			cutsceneOver = true;
			checks[5] = true;
		}
	}

	void PostCutsceneSequence()
	{
		if (cutsceneOver) endCutsceneStep += 60f * Time.deltaTime;
		// At 60 per second, 120 is two seconds, about 100 calls with a 0.02 s fixed step.
		if (endCutsceneStep > 120.0) {
			if (!ach) {
				MainScr.achievementManager.SetAchievement("ACH6");
				ach = true;
			}
			// No save flag is set before Destroy, unlike the cellar scene.
			Destroy(this.gameObject);
		}
	}

	void FixedUpdate()
	{
		// BlurUpdate runs first on every physics step, including after the queue has finished,
		// until the object is destroyed.
		BlurUpdate();
		MainCutsceneSequence();
		PostCutsceneSequence();
	}
}
