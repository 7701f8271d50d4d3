/*
 * Plays a short scene after the Frikka fight. It fades music and screen, swaps the cameras'
 * post-processing off while a black-screen object shows a full-screen text line, then restores
 * both. When it ends, it returns the camera to the player, turns the HUD back on, sets several
 * game flags and enables a chat notification before destroying itself.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.PostProcessing;

public class FrikkaPosCutscene : BaseCutscene
{
	[Header("FrikkaPosCutscene Cut Specifics")]
	public GameObject		test2;
	public PostProcessingProfile ppp1;
	
	// Use this for initialization
	void Awake ()
	{
		main = MainScr.MainObj;
		checks = new bool[16];
	}

	void ActivateBlackScreen()
	{
		test2.transform.gameObject.SetActive(true);
	}
	
	void DeActivateBlackScreen()
	{
		test2.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears the post-processing profile on both the main and perspective cameras.
	/// EnablePostProcess sets ppp1 on the main camera.
	/// </summary>
	public void DisablePostProcess()
	{
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;
		MainScr.PerspectiveCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;
	}

	public void EnablePostProcess()
	{
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = ppp1;
	}

	void MainCutsceneSequence()
	{
		if (active)
		{
			CheckSkip();
		}


		// checks[0] makes the step list get pushed once; the list then runs from the
		// DialogueManager, and the exit branch waits for step to exceed 30.
		if (step > 0.0f)
		{
			if (checks[0] == false)
			{
				var cut_script = main.GetComponent<DialogueManager>();
				Vector3 dummyOffset = new Vector3(0.0f, 0.0f, 0.0f);

				cut_script.push(new DialogueFunction(ManageStep, 1));

				cut_script.push(new DialogueWait(180));

				cut_script.push(new DialogueFunction(MusicFade));

				cut_script.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
				
				cut_script.push(new DialogueWait(350));

				cut_script.push(new DialogueFunction(FadeOutInstant));

				// Post-processing is cleared and the black-screen object is shown before the text
				// step, and both are undone after FadeInInstant.
				cut_script.push(new DialogueFunction(DisablePostProcess));
				cut_script.push(new DialogueFunction(ActivateBlackScreen));

				cut_script.push(new DialogueTextCutscene(MainScr.GetString("postfrikka_dia01"), 240.0f, 0));
				cut_script.push(new DialogueFunction(FadeInInstant));

				cut_script.push(new DialogueFunction(EnablePostProcess));
				cut_script.push(new DialogueFunction(DeActivateBlackScreen));
				
				cut_script.push(new DialogueFunction(ManageStep, 0));
				cut_script.push(new DialogueWait(5, true));
				
				cut_script.init();
				checks[0] = true;
			}	
		}
		
		if (step > 30.0f)
		{
			if (checks[5] == false)
			{
				//Exit Cutscene
				EndCutscene();
				checks[5] = true;
			}
		}
	}

	protected override void PostCutsceneSequence()
	{
		if (cutsceneOver == true)
		{
			endCutsceneStep += 60.0f * Time.deltaTime;
		}
		
		// Same hand-over timing as the other cutscenes: about two seconds of game time after
		// cutsceneOver becomes true.
		if (endCutsceneStep > 120.0f)
		{
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;

			MainScr.GameHUDObj.SetActive(true);
			MainScr.sys_cutscene = 0;
			// Flags 98, 9 and 10 are written in this order once, just before the object is
			// destroyed, so they are not written again.
			GameData.SetFlag(98, 2);
			
			GameData.SetFlag(9, 13);
			GameData.SetFlag(10, 2);
			FranChatNotification.active = true;
			
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate () 
	{
		MainCutsceneSequence();
		PostCutsceneSequence();
		
	}
}
