/*
 * Runs the opening Fran scene once per save. Awake keeps the object only while MomoEvent[91] is 0,
 * silences the player's AudioSource and calls FadeInInstant. Each physics tick, FixedUpdate calls
 * the inherited BlurUpdate, then MainCutsceneSequence, then PostCutsceneSequence.
 * MainCutsceneSequence builds the whole scripted sequence in the main object's DialogueManager the
 * first time step is positive, and EnableIntroFX, DisableIntroFX, EnablePostProcess and ResetLight
 * are pushed into that queue. PostCutsceneSequence restores the camera, HUD, music and player once
 * the cutscene has been over for about two seconds.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public class FranIntroCutsceneB : BaseCutscene
{
	public GameObject PlayerPosRef;
	public GameObject FranPosRef;

	public GameObject Cam0FinalPos;
	/// <summary>
	/// MainCutsceneSequence reads indices 0, 1, 2, 3 and 5, so this array needs at least six
	/// entries.
	/// </summary>
	public GameObject[] CamPos;

	public GameObject test;
	public GameObject test2;

	public GameObject FranObj;

	/// <summary>
	/// Slots 0 to 2 are used, and Awake and DisableIntroFX overwrite them with components found at
	/// run time, so Inspector values in those slots are replaced.
	/// </summary>
	public AudioSource[] AudioSourcesToDisable;
	public PlaySound[] PlaySounds;

	public GameObject[] ObjectsToDisable;

	public AudioClip[] sounds;
	private AudioSource audioSource;

	public PostProcessingProfile ppp1;
	public PostProcessingProfile ppp2;

	void Awake()
    {
        main = MainScr.MainObj;
        checks = new bool[32];

		audioSource = GetComponent<AudioSource>();

		// Flag 91 is set at the end of PostCutsceneSequence, so once it is stored the object
		// removes itself instead of replaying.
		if(GameData.current.MomoEvent[91] == 0)
		{
            AudioSourcesToDisable[0] = MainScr.PlayerObj.GetComponent<AudioSource>();
            AudioSourcesToDisable[0].enabled = false;

			FadeInInstant();
        }

		else
		{
			Destroy(gameObject);
		}
	}

	public void EnableIntroFX()
	{
		// Relies on DisableIntroFX having already filled all three audio slots, both PlaySound
		// slots and the particle object; the queue pushes DisableIntroFX ahead of this.
		AudioSourcesToDisable[0].enabled = true;
		AudioSourcesToDisable[1].enabled = true;
		AudioSourcesToDisable[2].enabled = true;

		PlaySounds[0].Play();
		PlaySounds[1].Play();
		ObjectsToDisable[0].transform.gameObject.SetActive(true);
	}

	void DisableIntroFX()
	{
		AudioSourcesToDisable[0] = MainScr.PlayerObj.GetComponent<AudioSource>();
		// Lookups use exact scene object names, and GameObject.Find returns only active objects,
		// so a renamed or inactive object yields null and the GetComponent call throws.
		AudioSourcesToDisable[1] = GameObject.Find("BurntWitch_Wall (Z -99)").GetComponent<AudioSource>();
		AudioSourcesToDisable[2] = GameObject.Find("BurntWitch_Wall (Z -99) (1)").GetComponent<AudioSource>();

		PlaySounds[0] = GameObject.Find("BurntWitch_Wall (Z -99)").GetComponent<PlaySound>();
		PlaySounds[1] = GameObject.Find("BurntWitch_Wall (Z -99) (1)").GetComponent<PlaySound>();

		AudioSourcesToDisable[0].enabled = false;
		AudioSourcesToDisable[1].enabled = false;
		AudioSourcesToDisable[2].enabled = false;

		// The particle object must still be active when this runs. The reference is kept so
		// EnableIntroFX can reactivate it, because Find cannot locate it once it is inactive.
		ObjectsToDisable[0] = GameObject.Find("Church Interior Particles FX(Clone)");
		ObjectsToDisable[0].transform.gameObject.SetActive(false);
	}

	public void DisablePostProcess()
	{
		// Clears the profile on both cameras, while EnablePostProcess restores only the main
		// camera, using ppp1.
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;
		MainScr.PerspectiveCameraObj.GetComponent<PostProcessingBehaviour>().profile = null;
	}

	public void EnablePostProcess()
	{
		MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = ppp1;
	}

	public void SetLight2()
    {
        Shader.SetGlobalVector("_CharLightVector", new Vector4(2.0f, 2.5f, -1.0f, 0));
    }

	public void ResetLight()
    {
		MainScr.ResetLight();
    }

    void MainCutsceneSequence()
	{
        // Skipping cutscene
        if (active)
        {
            CheckSkip();
        }

        // Main
        if (step > 0 && !(checks[0]))
		{
			// The flag is set first because this method runs every physics tick, and the queue
			// must be built only once.
			checks[0] = true;

			DialogueManager dmgr = main.GetComponent<DialogueManager>();

			Vector3 tpPos = new Vector3(0, 0, 0);

			dmgr.push(new DialogueFunction(()=>ManageStep(1)));
			// Queued before EnableIntroFX so the arrays hold run-time references by the time
			// EnableIntroFX indexes them.
			dmgr.push(new DialogueFunction(DisableIntroFX));
            dmgr.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dmgr.push(new DialogueWait(70));
            dmgr.push(new DialogueWait(70));
            dmgr.push(new DialogueWait(70));

            dmgr.push(new DialogueFunction(EnablePostProcess));
            dmgr.push(new DialogueFunction(EnableIntroFX));
            dmgr.push(new DialogueFunction(CameraZoom, 1.5f, 50f));
            dmgr.push(new DialogueCamFollow(CamPos[0], -1));
            dmgr.push(new DialogueWait(70));
            dmgr.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
            dmgr.push(new DialogueFunction(AllowSkipTrue));

            dmgr.push(new DialogueCamFollow(CamPos[1], 0.5f));
            dmgr.push(new DialogueWait(130));

            dmgr.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dmgr.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia01"), MainScr.NPCFranObj, new Vector2(0, 1.5f), true));

            dmgr.push(new DialogueCamFollow(CamPos[2], 0.1f));
            dmgr.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Intro2", -1, 0.0f));
            dmgr.push(new DialogueWait(120));

            dmgr.push(new DialogueFunction(MusicControl, 1));
            dmgr.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Intro3", -1, 0.0f));
            dmgr.push(new DialogueWait(70));

            dmgr.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia02"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dmgr.push(new DialogueWait(30));

            dmgr.push(new DialoguePlaySound(audioSource, sounds[0]));
            dmgr.push(new DialogueFunction(ShakeScreen, 50f, 40f));
            dmgr.push(new DialogueWait(10));
            dmgr.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Intro4", -1, 0.0f));
            dmgr.push(new DialogueWait(50));

            dmgr.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia03"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dmgr.push(new DialogueFunction(FadeIn));
            dmgr.push(new DialogueWait(70));

            dmgr.push(new DialogueFunction(ResetCameraZoom));
            dmgr.push(new DialogueWait(70));

            // Repositioning, facing and the light reset are queued between FadeIn and FadeOut,
            // after the camera zoom reset.
            dmgr.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
            dmgr.push(new DialogueFunction(PlayerFaceLeft));
            dmgr.push(new DialogueFunction(FadeOut));
            dmgr.push(new DialogueFunction(ResetLight));
            dmgr.push(new DialogueFunction(CameraZoom, 2.5f, 1f));
            dmgr.push(new DialogueWait(1));

            dmgr.push(new DialogueCamFollow(CamPos[3], -1));
            dmgr.push(new DialogueCamFollow(CamPos[5], 0.1f));
            dmgr.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle", -1, 0.0f));
            dmgr.push(new DialogueWait(120));

            dmgr.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia04"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));
            dmgr.push(new DialogueAnimMouth(MainScr.NPCFranObj));
            dmgr.push(new DialogueText(MainScr.GetString("fran_dia05"), MainScr.NPCFranObj, new Vector2(0, 2.5f), true));

            dmgr.push(new DialogueFunction(() => ManageStep(0)));

            dmgr.push(new DialogueWait(5, true));
            dmgr.init();
		}

		// Ending cutscene
        if (step > 30 && !(checks[11]))
        {
            checks[11] = true;
            
            EndCutscene();
        }
    }

    void PostCutsceneSequence()
    {
        // Ending cutscene
        if (cutsceneOver)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this adds 60 per
            // second. At a 0.02 s step it adds 1.2 per tick and passes 120 after about 100 ticks,
            // roughly two seconds.
            endCutsceneStep += 60 * Time.deltaTime;
        }

        if (endCutsceneStep > 120)
        {
            CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
            CutsceneBlackScreen.fade = false;

			CutsceneLetterBox.active = false;

			ResetLight();

            MainScr.CameraScript2D.ResetCamera();
            CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
            
            MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
            
            // Song 1 is started only when it is not already the current track.
            if (MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM != 1)
            {
                MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(1, true, true);
            }

			PlayerFaceRight();
            // Takes x and y from PlayerPosRef but keeps the player's own z.
            MainScr.PlayerObj.transform.position = new Vector3(PlayerPosRef.transform.position.x, PlayerPosRef.transform.position.y, MainScr.PlayerObj.transform.position.z);

			// Flag 91 is the index Awake checks in MomoEvent. Flags 9 and 10 are also written
			// before the save.
			GameData.SetFlag(91, 1);

            GameData.SetFlag(9, 1);
            GameData.SetFlag(10, 0);

            // No save is made when publicDemo is set.
            if (!MainScr.publicDemo)
            {
                MainScr.Save();
            }

			MainScr.GameHUDObj.transform.gameObject.SetActive(true);
            MainScr.sys_cutscene = 0;

            Destroy(gameObject);
        }
    }

	void FixedUpdate()
	{
		BlurUpdate();
		MainCutsceneSequence();
        PostCutsceneSequence();
    }
}
