/*
 * Plays the forest scene after the fight with Poeme as one branching dialogue queue, then tidies
 * the scene up according to the ending the player picked. FixedUpdate runs two passes every step.
 * MainCutsceneSequence builds and starts the whole queue once step passes zero, and later calls
 * EndCutscene. PostCutsceneSequence waits for cutsceneOver before it places the player and
 * switches on what comes next. Two nested questions in the queue lead to ChurchEnding or
 * WitchEnding, which write Ending. The cleanup pass reads that value later, and base-class state
 * (step, checks, cutsceneOver, endCutsceneStep) links the two passes.
 */
using UnityEngine;

public class PostPoemeCutscene : BaseCutscene
{
	/// <summary>
	/// Set to 0 by ChurchEnding and to 1 by WitchEnding, and PostCutsceneSequence acts only on
	/// these two values. Awake does not reset it, so a value set in the inspector stands until a
	/// dialogue branch writes over it.
	/// </summary>
	public int Ending;
	public GameObject ChurchEndCut;
	public GameObject WitchEndCut;
	public GameObject PlayerPosRef;
	public GameObject AmeliaBossObj;
	public GameObject AmeliaPos;
	public GameObject AmeliaPosBattle;
	public GameObject PoemePos;
	public GameObject FranPos;
	public GameObject camPos;
	public GameObject camPos2;
	/// <summary>
	/// FranBlood starts all of these together; PoemeBloodFX is the separate set that every
	/// PoemeBlood call replays.
	/// </summary>
	public  ParticleSystem[] Blood;
	public ParticleSystem[] PoemeBloodFX;
	public GameObject FlowerCoveringFran;
	/// <summary>
	/// Indexed directly: 0 plays with the FadeOut entry, 1 and 3 take turns on PoemeBlood, and 2
	/// plays on FranBlood, so at least four clips are needed.
	/// </summary>
	public AudioClip[] sounds;

	private AudioSource audioSource;
	/// <summary>
	/// Toggles between 0 and 1 so that each PoemeBlood call uses the other clip; the six calls on
	/// the witch path play 1, 3, 1, 3, 1, 3.
	/// </summary>
	private int BloodSFXID = 0;

	void Awake()
	{
		main = MainScr.MainObj;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		// Only slots 0 and 5 are used here, each one a run-once guard for a block in
		// MainCutsceneSequence.
		checks = new bool[32];
		audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Queued as a dialogue entry at the moment Fran is struck on the witch path; the sound, a
	/// strong shake and every Blood system all start in the same call.
	/// </summary>
	void FranBlood()
	{
		MainScr.audioHandler.PlayOneShot(audioSource, sounds[2], AudioHandler.AudioType.SFX, false, true);
		CameraScript.shakeScreen(20f, 15, 0, 30);
		for (int i = 0; i < Blood.Length; i++)
		{
			Blood[i].Play();
		}
	}

	void PoemeBlood()
	{
		// Restarts PoemeForest4 from normalized time 0 on each call, so every hit replays the
		// reaction from its first frame even if the clip is already playing.
		MainScr.NPCPoemeObj.GetComponent<Animator>().Play("PoemeForest4", -1, 0.0f);
		if (BloodSFXID == 0)
		{
			MainScr.audioHandler.PlayOneShot(audioSource, sounds[1], AudioHandler.AudioType.SFX, false, true);
			BloodSFXID = 1;
		}
		else
		{
			MainScr.audioHandler.PlayOneShot(audioSource, sounds[3], AudioHandler.AudioType.SFX, false, true);
			BloodSFXID = 0;
		}

		CameraScript.shakeScreen(10f, 40, 0, 30);
		for (int i = 0; i < PoemeBloodFX.Length; i++)
		{
			PoemeBloodFX[i].Play();
		}
	}

	/// <summary>
	/// Queued at the end of both stab branches; only PostCutsceneSequence reads the value it
	/// writes.
	/// </summary>
	void ChurchEnding()
	{
		Ending = 0;
	}

	/// <summary>
	/// Reached only through option 1 of the second, nested question.
	/// </summary>
	void WitchEnding()
	{
		Ending = 1;
	}

	void MainCutsceneSequence()
	{
		if (active)
		{
			CheckSkip(); //If cutscene is active, user can skip it
		}

		//Run the cutscene once the step has started
		if (step > 0 && checks[0] == false)
		{
			// Everything below is only queued and then started by d.init(), so this block runs in
			// a single step, guarded by checks[0], while the scene plays out over many later
			// steps.
			DialogueManager d = main.GetComponent<DialogueManager>();

			d.push(new DialogueFunction(ManageStep, 1));
			d.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			d.push(new DialogueFunction(MusicFade));

			// Three waits of 70 units each, 210 in all, come before any actor is placed.
			d.push(new DialogueWait(70));
			d.push(new DialogueWait(70));
			d.push(new DialogueWait(70));


			d.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));

			//Activate & Move Amelia
			d.push(new DialogueActivateObject(MainScr.NPCMinoriaObj));
			d.push(new DialoguePositionObject(MainScr.NPCMinoriaObj, AmeliaPos.transform.position));
			d.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "Idle"));
			d.push(new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1));

			//Activate & Face Fran
			d.push(new DialogueActivateObject(MainScr.NPCFranObj));
			d.push(new DialoguePositionObject(MainScr.NPCFranObj, FranPos.transform.position));
			d.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
			d.push(new DialogueNPCFacing(MainScr.NPCFranObj, 1));

			//Activate & Face Poeme (This anim play can get interrupted)
			d.push(new DialogueActivateObject(MainScr.NPCPoemeObj));
			d.push(new DialoguePositionObject(MainScr.NPCPoemeObj, PoemePos.transform.position));
			d.push(new DialogueAnimPlay(MainScr.NPCPoemeObj.GetComponent<Animator>(), "PoemeForest3"));
			d.push(new DialogueNPCFacing(MainScr.NPCPoemeObj, -1));

			//Place Player & Cam
			d.push(new DialoguePositionObject(MainScr.PlayerObj, PlayerPosRef.transform.position));
			d.push(new DialogueFunction(PlayerFaceRight));
			d.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
			d.push(new DialogueFunction(CameraQuadrant, 0));
			d.push(new DialogueFunction(CameraZoom, 4.25f, 5.0f));

			d.push(new DialogueCamFollow(camPos2, -1));

			d.push(new DialogueWait(1));
			d.push(new DialogueCamFollow(camPos2, 1));
			//Wait for screen to fade in before trigger the anim on Amelia Dialogue 1
			d.push(new DialogueWait(90));

			d.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
			d.push(new DialoguePlaySound(audioSource, sounds[0]));
			d.push(new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaForest3"));

			//The wait entry here ensures that the DialogueQuestion entry will take effect after a certain delay.
			d.push(new DialogueWait(180));
			d.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			// In both questions, option 0 runs the entries added with push(0, …) and option 1 runs
			// those added with push(1, …); both questions reuse the same two option strings.
			var d1 = new DialogueQuestion(MainScr.GetString("forest_dia11"), new string[2] { MainScr.GetString("forest_dia12"), MainScr.GetString("forest_dia16") }, MainScr.NPCMinoriaObj, new Vector2(0, 3.5f), 1, true, true);

			d.push(d1);

			//Amelia Gets Stabbed Path
			d1.push(0, new DialogueWait(120));
			// Flag 275 is set on every branch that reaches a stab, and the witch cleanup also
			// writes MomoEvent[275] directly.
			d1.push(0, new DialogueSetFlag(275, 1));	//Set Event
			d1.push(0, new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaCrouchStab1"));
			// The 73-unit wait times the PoemeBlood burst to the stab animation; the same 73 comes
			// before the first PoemeBlood on every branch.
			d1.push(0, new DialogueWait(73));
			d1.push(0, new DialogueFunction(PoemeBlood));
			d1.push(0, new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "ToGasp"));
			d1.push(0, new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Surprised"));
			d1.push(0, new DialogueWait(120));

			d1.push(0, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d1.push(0, new DialogueText(MainScr.GetString("forest_dia13"), MainScr.NPCMinoriaObj, new Vector2(-1f, 2.5f)));
			d1.push(0, new DialogueWait(60));
			//Church ending

			d1.push(0, new DialogueFunction(ChurchEnding));
			d1.push(0, new DialogueCamFollow(camPos, 1));

			d1.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d1.push(1, new DialogueText(MainScr.GetString("forest_dia14"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f)));
			d1.push(1, new DialogueNPCFacing(MainScr.NPCFranObj, -1));
			d1.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			//Stay With Fran Path
			var d2 = new DialogueQuestion(MainScr.GetString("forest_dia15"), new string[2] { MainScr.GetString("forest_dia12"), MainScr.GetString("forest_dia16") }, MainScr.NPCFranObj, 1, false, false);

			d1.push(1, d2);
			//Amelia Gets Stabbed Path
			d2.push(0, new DialogueWait(120));
			d2.push(0, new DialogueNPCFacing(MainScr.NPCFranObj, 1));
			d2.push(0, new DialogueSetFlag(275, 1));	//Set Event
			d2.push(0, new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaCrouchStab1"));
			d2.push(0, new DialogueWait(73));
			d2.push(0, new DialogueFunction(PoemeBlood));
			d2.push(0, new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "ToGasp"));
			d2.push(0, new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Surprised"));
			d2.push(0, new DialogueWait(120));

			d2.push(0, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(0, new DialogueText(MainScr.GetString("forest_dia13"), MainScr.NPCMinoriaObj, new Vector2(-1f, 2.5f)));
			d2.push(0, new DialogueWait(60));

			//Church ending

			d2.push(0, new DialogueFunction(ChurchEnding));
			d2.push(0, new DialogueCamFollow(camPos, 1));

			//Witch Ending

			d2.push(1, new DialogueFunction(WitchEnding));
			// AllowSkipTrue is queued only on this branch, right after Ending is recorded.
			d2.push(1, new DialogueFunction(AllowSkipTrue));

			d2.push(1, new DialogueNPCFacing(MainScr.NPCFranObj, 1));
			d2.push(1, new DialogueWait(30));
			d2.push(1, new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaShocked"));
			d2.push(1, new DialogueWait(73));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia17"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia18"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia19"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia20"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia22"), MainScr.NPCFranObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia23"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia24"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueSetFlag(275, 1));	//Set Event
			d2.push(1, new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaCrouchStab1"));
			d2.push(1, new DialogueWait(73));

			d2.push(1, new DialogueFunction(PoemeBlood));
			d2.push(1, new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "ToGasp"));
			d2.push(1, new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Surprised"));
			d2.push(1, new DialogueWait(70));

			d2.push(1, new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaCrouchStab2"));

			// Five PoemeBlood hits, 18 units apart and 90 in total, follow AmeliaCrouchStab2 and
			// come before AmeliaCrouchStab3.
			d2.push(1, new DialogueWait(18));
			d2.push(1, new DialogueFunction(PoemeBlood));
			d2.push(1, new DialogueWait(18));
			d2.push(1, new DialogueFunction(PoemeBlood));
			d2.push(1, new DialogueWait(18));
			d2.push(1, new DialogueFunction(PoemeBlood));
			d2.push(1, new DialogueWait(18));
			d2.push(1, new DialogueFunction(PoemeBlood));
			d2.push(1, new DialogueWait(18));
			d2.push(1, new DialogueFunction(PoemeBlood));

			d2.push(1, new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaCrouchStab3"));
			d2.push(1, new DialogueWait(150));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia25"), MainScr.NPCFranObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia26"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia27"), MainScr.NPCFranObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia28"), MainScr.NPCFranObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia29"), MainScr.NPCFranObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia30"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia31"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia32"), MainScr.NPCFranObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			d2.push(1, new DialogueText(MainScr.GetString("forest_dia33"), MainScr.NPCMinoriaObj, new Vector2(0, 2.5f)));

			d2.push(1, new DialogueWait(60));
			d2.push(1, new DialogueNPCFacing(MainScr.NPCMinoriaObj, -1));
			d2.push(1, new DialogueAnimPlay(MainScr.NPCMinoriaObj.GetComponent<Animator>(), "AmeliaJumpstab1"));
			d2.push(1, new DialogueWait(23));

			// Amelia snaps back to AmeliaPos, gets pushed at -0.2 on x for 15 units, stops, and
			// after a 7-unit pause the blow on Fran lands.
			d2.push(1, new DialoguePositionObject2(MainScr.NPCMinoriaObj, AmeliaPos.transform.position));
			d2.push(1, new DialogueFunction(ShakeScreen, 5, 25));
			d2.push(1, new DialogueNPCVelocity(MainScr.NPCMinoriaObj, -0.2f, 0));
			d2.push(1, new DialogueWait(15));
			d2.push(1, new DialogueNPCVelocity(MainScr.NPCMinoriaObj, 0, 0));
			d2.push(1, new DialogueWait(7));

			d2.push(1, new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "Surprised"));
			d2.push(1, new DialogueFunction(FranBlood));
			d2.push(1, new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "FranDeath1"));

			d2.push(1, new DialogueAnimMouth(MainScr.NPCFranObj));
			d2.push(1, new DialogueTextWait(MainScr.GetString("forest_dia34"), MainScr.NPCFranObj, new Vector2(0, 2.5f), 75, true, true, true));

			d2.push(1, new DialogueWait(180));
			// Second MusicFade; the first one was queued at the very start of the scene.
			d2.push(1, new DialogueFunction(MusicFade));
			d2.push(1, new DialogueWait(60));

			d.push(new DialogueFunction(ManageStep, 0));	//Resets Step Counter to 0
			d.push(new DialogueWait(5, true));

			d.init();
			checks[0] = true;
		}

		// Ends the cutscene once step is above 30, and checks[5] makes EndCutscene a single call.
		if (step > 30 && checks[5] == false)
		{
			EndCutscene();	//Set cutscene to end with this
			checks[5] = true;
		}
	}

	void PostCutsceneSequence()
	{
		if (cutsceneOver)
		{
			// Adds 60 per second of fixed time, so the threshold of 120 is crossed about two
			// seconds after cutsceneOver turns true.
			endCutsceneStep += 60.0f * Time.deltaTime;
		}

		if (endCutsceneStep > 120)
		{
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
			PlayerFaceRight();

			//Place the player at following pos
			MainScr.PlayerObj.transform.position = new Vector3(PlayerPosRef.transform.position.x, PlayerPosRef.transform.position.y, MainScr.PlayerObj.transform.position.z);
			MainScr.CameraScript2D.ResetCamera();
			MainScr.NPCMinoriaObj.GetComponent<MinoriaNPCProperties>().ResetToOOB();
			// Only 0 and 1 are handled. Any other Ending still resets the camera and player and
			// destroys this object, but switches nothing on.
			if (Ending == 0)
			{
				//Reset Variables, activate new variables
				MainScr.ResetAllNPCS();
				ChurchEndCut.transform.gameObject.SetActive(true);
			}
			else if (Ending == 1)
			{
				//Show Fran covered in flowers
				FlowerCoveringFran.transform.gameObject.SetActive(true);

				//Reactivate HUD
				MainScr.GameHUDObj.transform.gameObject.SetActive(true);

				//Set Cutscene Flag Back to 0
				MainScr.sys_cutscene = 0;

				//Fix Player's Posing
				PlayerFaceRight();
				p3d.anim.Play("PlayerIdle", -1, 0f);

				//Reset Fran Animation
				MainScr.NPCFranObj.GetComponent<Animator>().PlayInFixedTime("FranDeath2", -1, 5);
				MainScr.NPCFranObj.GetComponent<FranFaceControl>().SetDeadFace();

				//Resets
				CutsceneBlackScreen.fade = false;
				CutsceneLetterBox.active = false;

				//You Need HP/MP!!
				GameData.inventory.RefillItems();
				MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);

				//Refill HP & MP (Copied from Refill Scripts)
				Platformer3D.player_hp = Platformer3D.player_maxhp;
				Platformer3D.player_hp2 = Platformer3D.player_maxhp;
				Platformer3D.player_sp = Platformer3D.player_maxsp;
				Platformer3D.player_sp2 = Platformer3D.player_maxsp;
				Platformer3D.ClearStatusEffects();

				//Activate Witch Boss Event
				GameData.current.MomoEvent[275] = 1;
				AmeliaBossObj.transform.gameObject.SetActive(true);
			}

			// Destroying this object stops FixedUpdate, so the cleanup block above runs once.
			Destroy(gameObject);
		}
	}

	void FixedUpdate()
	{
		MainCutsceneSequence();
		PostCutsceneSequence();
	}
}
