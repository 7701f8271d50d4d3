/*
 * Plays an intro cutscene once, by queueing a long DialogueManager script of camera moves, fades,
 * sounds, narration and blur. Flag 91 decides at Awake whether it runs or is destroyed at once.
 * Each FixedUpdate animates a tinted overlay, updates blur, runs the main sequence and then the
 * post sequence. DisableIntroFX, reached from the queue, stores the audio sources, sounds and
 * particles that EnableIntroFX turns back on at the end. PostCutsceneSequence then restores camera
 * and screen state, activates FranCutscene and destroys this object.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects; 

public class FranIntroCutscene : BaseCutscene
{
	public GameObject FranCutscene; 
	public GameObject PlayerPosRef, FranPosRef, Cam0FinalPos; 
	public GameObject[] CamPos; 
	public GameObject test, test2, FranObj;

    public ParticleSystem InkPS, BloodPS;

    public SpriteRenderer spr;
    public Color sprAlpha;
    /// <summary>
    /// Any value other than "increase" makes FixedUpdate fade the overlay out.
    /// </summary>
    string sprAlphaControl = "increase";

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
		// Run-once guards for the sequence, indexed by number; indexes 0 and 11 are used here.
		checks = new bool[32]; 
        audioSource = GetComponent<AudioSource>(); 

        BlurFX = MainScr.MainCameraObj.GetComponent<BlurOptimized>();

        // Starts the overlay hidden, with alpha 0 and fading out.
        sprAlphaControl = "decrease";
        sprAlpha = spr.color;
        sprAlpha.a = 0f;
        spr.color = sprAlpha;

        if (GameData.current.MomoEvent[91] == 0)
        {
            // Only slot 0 is filled here; slots 1 and 2 are filled later by DisableIntroFX.
            AudioSourcesToDisable[0] = MainScr.PlayerObj.gameObject.GetComponent<AudioSource>();
            AudioSourcesToDisable[0].enabled = false;
            FadeInInstant();
        }
		else
		{
			Destroy(gameObject);
		}
	}

    void AlphaControlIncrease()
    {
        sprAlphaControl = "increase";
    }

    void AlphaControlDecrease()
    {
        sprAlphaControl = "decrease";
    }

    public void EnableIntroFX()
    {
        // Needs DisableIntroFX to have filled all three audio slots, both PlaySounds and the first
        // object, or these references come from the inspector.
        AudioSourcesToDisable[0].enabled = true;
        AudioSourcesToDisable[1].enabled = true;
        AudioSourcesToDisable[2].enabled = true;
        PlaySounds[0].Play();
        PlaySounds[1].Play();
        ObjectsToDisable[0].transform.gameObject.SetActive(true);
    }

	/// <summary>
	/// Finds the scene objects by exact name and keeps them in the arrays, so EnableIntroFX
	/// re-enables the same instances.
	/// </summary>
	void DisableIntroFX()
	{
            AudioSourcesToDisable[0] = MainScr.PlayerObj.gameObject.GetComponent<AudioSource>();
            AudioSourcesToDisable[1] = GameObject.Find("BurntWitch_Wall (Z -99)").GetComponent<AudioSource>();
            AudioSourcesToDisable[2] = GameObject.Find("BurntWitch_Wall (Z -99) (1)").GetComponent<AudioSource>();
            PlaySounds[0] = GameObject.Find("BurntWitch_Wall (Z -99)").GetComponent<PlaySound>();
            PlaySounds[1] = GameObject.Find("BurntWitch_Wall (Z -99) (1)").GetComponent<PlaySound>();
            AudioSourcesToDisable[0].enabled = false;
            AudioSourcesToDisable[1].enabled = false;
            AudioSourcesToDisable[2].enabled = false;
            ObjectsToDisable[0] = GameObject.Find("Church Interior Particles FX(Clone)");
            ObjectsToDisable[0].transform.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// Clears the profiles on both cameras, while EnablePostProcess restores only the main
    /// camera's.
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

	public void SetLight2()
	{
		// Sets the global shader vector to a fixed value; ResetLight hands the reset to MainScr.
		Shader.SetGlobalVector ("_CharLightVector", new Vector4 (2, 2.5f, -1.0f, 0.0f));
	}

	public void ResetLight()
	{
		MainScr.ResetLight();
	}

    void PlayInkPS()
    {
        InkPS.Play();
    }

    void PlayBloodPS()
    {
        BloodPS.Play();
    }

	void MainCutsceneSequence()
	{
		if (active)
		{
			// Skip handling runs only while active.
			CheckSkip();
		}

		if (step > 0)
		{
			// The whole script is pushed in one tick; checks[0] keeps it from being queued again
			// on later ticks.
			if (!checks[0]) 
			{
				DialogueManager d = main.GetComponent<DialogueManager>(); 
				// ManageStep is queued first with 1 and near the end with 0.
				d.push(new DialogueFunction(ManageStep, (int)1));
				d.push(new DialogueWait(1));
				d.push(new DialogueFunction(DisableIntroFX));   
				d.push(new DialogueFunction(MusicStopAll));    
				d.push(new DialogueFunction(FadeInInstant));      
				d.push(new DialogueFunction(CameraZoom, 0.2f, 50.0f));
				d.push(new DialogueCamFollow(CamPos[4], -1f));
                d.push(new DialogueActivateObject(MainScr.NPCFranObj));
                d.push(new DialoguePositionObject(MainScr.NPCFranObj,FranPosRef.transform.position));
                d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Intro1", -1, 0));
                d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1, 0));
                d.push(new DialogueWait(70));
				d.push(new DialogueWait(70));
                d.push(new DialogueFunction(DisablePostProcess));
                d.push(new DialogueFunction(CameraZoom, 0f, 0.000125f));
				d.push(new DialogueCamFollow(CamPos[6], 0.0025f)); 
				d.push(new DialogueFunction(ActivateBlur, 3.0f, 5f));
				d.push(new DialogueFunction(MusicControl, (int) 31)); 
                d.push(new DialogueWait(60));
                d.push(new DialogueWait(60));
				d.push(new DialogueWait(60)); 
				d.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
				// Queued after the opening camera moves, so it takes effect only when the queue
				// reaches this point.
				d.push(new DialogueFunction(AllowSkipTrue)); 
				bool wid = true; 
				float w = 240f;
                d.push(new DialogueWait(60));
                // Each narration line is wrapped in AlphaControlIncrease before it and
                // AlphaControlDecrease after it, so the overlay shows behind the text.
                d.push(new DialogueFunction(AlphaControlIncrease));
                d.push(new DialogueTextCutscene(MainScr.GetString("nar_dia01"), w, wid, (int)1));
                d.push(new DialogueFunction(AlphaControlDecrease));
                d.push(new DialogueFunction(ActivateBlur, 3.0f, 0.015f));
                d.push(new DialogueWait(60));
                d.push(new DialogueFunction(AlphaControlIncrease));
                d.push(new DialogueTextCutscene(MainScr.GetString("nar_dia02"), w, wid, (int)1));
                d.push(new DialogueFunction(AlphaControlDecrease));
                d.push(new DialogueFunction(ActivateBlur, 2.25f, 0.25f));
                d.push(new DialogueWait(60));
                d.push(new DialogueFunction(PlayInkPS));
                d.push(new DialoguePlaySound(audioSource, sounds[5]));
                d.push(new DialogueWait(60));
                d.push(new DialoguePlaySound(audioSource, sounds[5]));
                d.push(new DialogueFunction(AlphaControlIncrease));
                d.push(new DialogueTextCutscene(MainScr.GetString("nar_dia03"), w, wid, (int)1));
                d.push(new DialogueFunction(AlphaControlDecrease));
                d.push(new DialogueFunction(ActivateBlur, 3.0f, 0.015f));
                d.push(new DialogueWait(60));
                d.push(new DialogueFunction(PlayBloodPS));
                d.push(new DialoguePlaySound(audioSource, sounds[5]));
                d.push(new DialogueFunction(AlphaControlIncrease));
                d.push(new DialogueTextCutscene(MainScr.GetString("nar_dia04"), w, wid, (int)1));
                d.push(new DialogueFunction(AlphaControlDecrease));
                d.push(new DialogueFunction(ActivateBlur, 2.25f, 0.015f));
                d.push(new DialogueWait(60));
                d.push(new DialogueFunction(AlphaControlIncrease));
                d.push(new DialogueTextCutscene(MainScr.GetString("nar_dia05"), w, wid, (int)1));
                d.push(new DialogueFunction(AlphaControlDecrease));
                d.push(new DialogueWait(60));
                d.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdVerySlow));
                d.push(new DialogueWait(90));
                d.push(new DialogueWait(60));
                d.push(new DialogueFunction(MusicFade));
                d.push(new DialogueWait(240));
                d.push(new DialogueDestroyObject(test));
                d.push(new DialogueFunction(ManageStep, 0));
				d.push(new DialogueWait(5, true));
				// Nothing pushed above runs until init is called.
				d.init(); 
				checks[0] = true; 
			}

			// EndCutscene fires once step passes 30, and checks[11] keeps it from firing again.
			if (step > 30 && !checks[11])
			{
				EndCutscene();
				checks[11] = true;
			}
		}
	}

	void PostCutsceneSequence()
	{
		if (cutsceneOver)
		{
			// Counts 60 per second, but only after cutsceneOver is set.
			endCutsceneStep += (60.0f * Time.deltaTime);
		}

		// After about 120 ticks (two seconds) the screen, letterbox, camera follow and blur are
		// restored in one pass.
		if (endCutsceneStep > 120)
		{
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			MusicFade();

			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;

			BlurScreen = false; 
			BlurMaxIntensity = 0.0f; 
			BlurSpeed = 10.0f; 
			BlurFX.enabled = false; 
			EnableIntroFX(); 
			FranCutscene.transform.gameObject.SetActive(true); 
			// FranCutscene is activated before this object is destroyed, so the next scene takes
			// over.
			Destroy(gameObject); 
		}
	}

    void FixedUpdate()
    {
        if (sprAlphaControl == "increase")
        {
            // Rises at 2.1 per second, reaching the 0.6 cap in about 0.29 s; it falls at 1.2 per
            // second, taking 0.5 s.
            sprAlpha.a += 2.1f * Time.deltaTime;
        }
        else
        {
            sprAlpha.a -= 1.2f * Time.deltaTime;
        }
        sprAlpha.a = Mathf.Clamp(sprAlpha.a, 0f, 0.6f);
        spr.color = sprAlpha;
        // Kept at the camera's x and y, 0.05 higher, at z -113, so the overlay stays on screen.
        spr.transform.gameObject.transform.position = new Vector3(MainScr.MainCameraObj.transform.position.x, MainScr.MainCameraObj.transform.position.y + 0.05f, -113f);
        BlurUpdate();
		// The main sequence runs before the post sequence on the same tick.
		MainCutsceneSequence (); 
		PostCutsceneSequence (); 
	}
}
