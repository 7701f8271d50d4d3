/*
 * Plays the scripted scene before the Frikka boss fight, then hands control to that fight. Awake
 * removes the object when a saved event value is set. Otherwise each FixedUpdate runs
 * MainCutsceneSequence, which on the first tick with step above zero pushes the whole scene onto
 * the DialogueManager on the main object as a list of dialogue steps and calls init(), and which
 * calls EndCutscene once step passes 30. PostCutsceneSequence then counts up after cutsceneOver is
 * set; about two seconds later it restores the HUD and camera, moves player and boss to their
 * battle markers, wakes the boss and destroys this object.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class FrikkaIntroCutscene : BaseCutscene
{
	[Header("FrikkaIntroCutscene Cut Specifics")]
	public GameObject		EmotePrefab;
	public AudioClip		StabSFX;

	public ParticleSystem	StabFX;
	public ParticleSystem	StabFX2;

	
	public GameObject CamPos1;
	public GameObject CamPos2;
	public GameObject CamPos3;
	
	public GameObject SemillaCutPos;
	public GameObject FranCutPos;
	public GameObject PinCutPos;
	public GameObject FrikkaCutPos;
	
	public GameObject PlayerBattlePos;
	public GameObject BossBattlePos;
	
	public GameObject BossObj;
	public GameObject BossDoor;
	
	AudioSource source;

	/// <summary>
	/// Offset added to a cut marker's position to place an emote above it; a marker at (3, 0, 0)
	/// gets its emote at (3.5, 2.5, 0).
	/// </summary>
	Vector3 EmoteOffset = new Vector3(0.5f, 2.5f, 0.0f);

	/// <summary>
	/// StabFXPlay plays both of these clips together through this object's AudioSource.
	/// </summary>
	public AudioClip sfx;
	public AudioClip sfx2;
	// Use this for initialization
	void Awake ()
	{
		main = MainScr.MainObj;
		// Sixteen one-shot latches. This class uses only index 0, which guards building the
		// dialogue list, and index 5, which guards the single EndCutscene call.
		checks = new bool[16];
		source = GetComponent<AudioSource>();

		// When the saved event value at index 102 equals 1, the whole cutscene object is
		// destroyed, and the scene and the boss hand-off go with it.
		if (GameData.current.MomoEvent[102] == 1)
		{
			Destroy(gameObject);
		}
	}
	
	void Start () 
	{
	}

	/// <summary>
	/// Groups the stab effects into one method so the dialogue list can trigger them as a single
	/// step: both clips on the same AudioSource, both particle systems, then a camera shake.
	/// </summary>
	void StabFXPlay()
	{
		MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
		MainScr.audioHandler.PlayOneShot(source, sfx2, AudioHandler.AudioType.SFX);
		
		StabFX.Play();
		StabFX2.Play();
		
		CameraScript.shakeScreen(10.0f, 20.0f, 0, 30.0f);
	}

	void MainCutsceneSequence()
	{
		// Skip input is checked on every tick while the cutscene is active, separately from the
		// latched steps below.
		if (active)
		{
			CheckSkip();
		}

		if (step > 0.0f)
		{
			// checks[0] makes the list get pushed only once. Without it, every tick with step
			// above zero would push another full copy of the scene onto the DialogueManager.
			if (checks[0] == false)
			{
				var cut_script = main.GetComponent<DialogueManager>();
				Vector3 dummyOffset = new Vector3(0.0f, 0.0f, 0.0f);

				// The list opens with ManageStep(1) and closes with ManageStep(0) plus a short
				// wait. Every step in between is pushed in the order written here.
				cut_script.push(new DialogueFunction(ManageStep, 1));
				cut_script.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));

				cut_script.push(new DialogueFunction(MusicFade));
				
				cut_script.push(new DialogueWait(10));
				//Actor Enter
				
				cut_script.push(new DialogueWait(70));
				cut_script.push(new DialogueWait(70));
				cut_script.push(new DialogueWait(70));
				
				cut_script.push(new DialogueFunction(CameraZoom, 4f, 50.0f));
				
				cut_script.push(new DialogueCamFollow(CamPos1));
				
				// The player is turned and placed at the Semilla marker. Each NPC is then
				// activated before being positioned, faced and given its idle animation.
				// FrikkaNPCProperties.Start deactivates the Frikka object, so its activate step
				// here is needed before it can appear.
				cut_script.push(new DialogueFunction(PlayerFaceLeft));

				cut_script.push(new DialoguePositionObject(MainScr.PlayerObj, SemillaCutPos.transform.position));
				cut_script.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle"));
				
				
				cut_script.push(new DialogueActivateObject(MainScr.NPCFranObj));
				cut_script.push(new DialoguePositionObject(MainScr.NPCFranObj, FranCutPos.transform.position));
				cut_script.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "Idle"));
				cut_script.push(new DialogueNPCFacing(MainScr.NPCFranObj));
				
				
				cut_script.push(new DialogueActivateObject(MainScr.NPCPinObj));
				cut_script.push(new DialoguePositionObject(MainScr.NPCPinObj, PinCutPos.transform.position));
				cut_script.push(new DialogueNPCFacing(MainScr.NPCPinObj));
				cut_script.push(new DialogueAnimPlay(MainScr.NPCPinObj.GetComponent<Animator>(), "Idle"));
				
				
				cut_script.push(new DialogueActivateObject(MainScr.NPCFrikkaObj));
				cut_script.push(new DialoguePositionObject(MainScr.NPCFrikkaObj, FrikkaCutPos.transform.position));
				cut_script.push(new DialogueNPCFacing(MainScr.NPCFrikkaObj, 1.0f));
				cut_script.push(new DialogueAnimPlay(MainScr.NPCFrikkaObj.GetComponent<Animator>(), "FrikkaIdleCutscene"));
				

				
				
				// The fade-out, the music change and then AllowSkipTrue are pushed only after
				// every actor has been placed, so all setup steps come before the skip step.
				cut_script.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
				cut_script.push(new DialogueFunction(MusicControl, 25));
				
				cut_script.push(new DialogueFunction(AllowSkipTrue));
				cut_script.push(new DialogueWait(70));
				
				// Each spoken line is pushed as voice, mouth animation, then text for the same
				// speaker. Pin's lines use the default text placement. Frikka's and Fran's lines
				// pass an offset of (0, 2.5) and a trailing true.
				cut_script.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCPinObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia01"), MainScr.NPCPinObj));
				
				cut_script.push(new DialogueWait(30));
				
				cut_script.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia02"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCPinObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia03"), MainScr.NPCPinObj));
				
				cut_script.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia04"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia05"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueWait(90));
				
				cut_script.push(new DialogueFunction(MusicFade));
				
				cut_script.push(new DialogueCamFollowExt(CamPos2, 13.0f, 0.75f));
				
				cut_script.push(new DialogueWait(120));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia06"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueWait(20));
				cut_script.push(new DialogueNPCFacing(MainScr.NPCPinObj, 1.0f));
				
				cut_script.push(new DialogueWait(60));
				
				cut_script.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCPinObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia07"), MainScr.NPCPinObj));
				
				cut_script.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueTextWait(MainScr.GetString("frikkacut_dia08"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), 50.0f, true, true, true));
				
				cut_script.push(new DialogueNPCFacing(MainScr.NPCPinObj,1.0f));
				// The backstab animation starts, and a wait of 45 separates it from StabFXPlay,
				// Pin's death animation, the music change and Fran's gasp, which are pushed back
				// to back.
				cut_script.push(new DialogueAnimPlay(MainScr.NPCFrikkaObj.GetComponent<Animator>(), "FrikkaBackstab"));
				
				cut_script.push(new DialogueWait(45));
				
				cut_script.push(new DialogueFunction(StabFXPlay));
				cut_script.push(new DialogueAnimPlay(MainScr.NPCPinObj.GetComponent<Animator>(), "Death"));
				cut_script.push(new DialogueFunction(MusicControl, 5));
				cut_script.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "ToGasp"));
				
				cut_script.push(new DialogueWait(10));
				// Emotes are spawned at the fixed Fran and Semilla markers plus EmoteOffset, not
				// at the actors' current transforms.
				cut_script.push(new DialogueCreateObject(EmotePrefab, FranCutPos.transform.position + EmoteOffset));
				cut_script.push(new DialogueWait(5));
				cut_script.push(new DialogueCreateObject(EmotePrefab, SemillaCutPos.transform.position + EmoteOffset));
				cut_script.push(new DialogueWait(120));
				
				cut_script.push(new DialogueWait(30));
				
				// No voice step is pushed from dia10 through dia19. Only Fran and Frikka speak
				// there, and the last voice pushed before that stretch is Girl1.
				cut_script.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFranObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia09"), MainScr.NPCFranObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia10"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFranObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia11"), MainScr.NPCFranObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia12"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFranObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia13"), MainScr.NPCFranObj, new Vector2(0.0f, 2.5f), true));
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia14"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia15"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia16"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia17"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFranObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia18"), MainScr.NPCFranObj, new Vector2(0.0f, 2.5f), true));
				
				cut_script.push(new DialogueAnimMouth(MainScr.NPCFrikkaObj));
				cut_script.push(new DialogueText(MainScr.GetString("frikkacut_dia19"), MainScr.NPCFrikkaObj, new Vector2(0.0f, 2.5f), true));
				
				
				cut_script.push(new DialogueFunction(MusicFade));
				
				//Main Cutscene Sequence End
				cut_script.push(new DialogueFunction(ManageStep, 0));
				cut_script.push(new DialogueWait(5, true));
				
				cut_script.init();
				checks[0] = true;
			}	
		}
		
		// Exit branch: once step passes 30, EndCutscene is called a single time, with checks[5]
		// latching it.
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
			// endCutsceneStep grows by 60 per second of game time once cutsceneOver is true. With
			// a 0.02 s fixed step that is 1.2 per tick, so 120 is first exceeded on the 101st
			// tick, just over two seconds.
			endCutsceneStep += 60.0f * Time.deltaTime;
		}
		
		if (endCutsceneStep > 120.0f)
		{
			MusicFade();
			// Restores the slow fade speed and clears the fade and letterbox flags before the
			// camera is reset and set to follow the player again.
			CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
			CutsceneBlackScreen.fade = false;
			CutsceneLetterBox.active = false;
			
			MainScr.CameraScript2D.ResetCamera();
			CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
			
			// The three NPCs used only for the scene are sent back with ResetToOOB before the
			// fight starts.
			MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
			MainScr.NPCPinObj.GetComponent<PinNPCProperties>().ResetToOOB();
			MainScr.NPCFrikkaObj.GetComponent<FrikkaNPCProperties>().ResetToOOB();
			
			// Player and boss take only x and y from their battle markers and keep their own z. A
			// marker at (12, 3, 0) with the player at z -98 gives (12, 3, -98).
			MainScr.PlayerObj.transform.position = new Vector3(PlayerBattlePos.transform.position.x, PlayerBattlePos.transform.position.y, MainScr.PlayerObj.transform.position.z);
			BossObj.transform.position = new Vector3(BossBattlePos.transform.position.x, BossBattlePos.transform.position.y, BossObj.transform.position.z);
			
			GameData.SetFlag(245, 1);
			
			MainScr.GameHUDObj.SetActive(true);
			MainScr.sys_cutscene = 0;
			
			PlayerFaceLeft();
			BossDoor.SetActive(true);
			
			// The boss is activated before its Animator is told to play IdleFrikka from time 0,
			// because an Animator on an inactive object does not play. The CommonEnemy fields then
			// unpause its AI, set it alert and clear invincibility.
			BossObj.SetActive(true);
			BossObj.GetComponent<FrikkaBehaviour>().anim.Play("IdleFrikka", -1, 0.0f);
			BossObj.GetComponent<CommonEnemy>().pause_ai = false;
			BossObj.GetComponent<CommonEnemy>().alert = true;
			BossObj.GetComponent<CommonEnemy>().invincible = false;
			
			// Destroying the object ends both sequences. Without it, this block would run again on
			// the next tick, because endCutsceneStep stays above 120.
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate () 
	{
		// Both sequences are driven from the physics tick, so the counters above advance in
		// fixed-step time.
		MainCutsceneSequence();
		PostCutsceneSequence();
	}
}
