/*
 * Offers a six-option travel menu when the player talks to this NPC. Options 0 to 4 each fade out
 * the music and screen, wait 180 units, then call Travel with the same index; the last option has
 * no actions, so the menu just closes. Travel maps that index to a fixed scene name and spawn
 * position, closes the running dialogue, freezes the player and asks DebugMapSelector to load the
 * map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LibraryWarpPostGameNPC : BaseNPC {

	private string sceneName;
	private Vector3 warpPos;

	void FadeBlackIn(){
		CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
		CutsceneBlackScreen.fade = true;
	}
	void FadeBlackOut(){
		CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
		CutsceneBlackScreen.fade = false;
	}
	void MusicFadeOut(){
		MainScr.MusicControllerObj.GetComponent<MusicController> ().fadeOut = true;
	}

	/// <summary>
	/// Indices 0 to 4 pick ChurchA, GardenA, CellarC, CastleA and ForestA. Any other value leaves
	/// sc_load_name and spawn_pos as they were before the call, so LoadMap would use the earlier
	/// destination.
	/// </summary>
	void Travel(int travelID){
		MainScr.CamMotherObj.GetComponent<CameraScript2D>().disableLerping = false;
		MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;

		// Travel is reached from inside the menu dialogue, so that dialogue is ended first.
		if (main.GetComponent<DialogueManager> ().IsActive) {
			main.GetComponent<DialogueManager> ().EndDialogue (true, true);
		}
		DebugMapSelector.debugOption = false;
		if (travelID == 0) {
			DebugMapSelector.sc_load_name = "ChurchA";
			// Every spawn here uses z = -100, the same as the fixed Library spawn in
			// LibraryWarpNPC.
			DebugMapSelector.spawn_pos = new Vector3 (-18.0f, 1.0f, -100);
		}
		else if (travelID == 1) {
			DebugMapSelector.sc_load_name = "GardenA";
			DebugMapSelector.spawn_pos = new Vector3 (395.0f, 18.0f, -100);
		}
		else if (travelID == 2) {
			DebugMapSelector.sc_load_name = "CellarC";
			DebugMapSelector.spawn_pos = new Vector3 (189.5075f, -34.92f, -100);
		}
		else if (travelID == 3) {
			DebugMapSelector.sc_load_name = "CastleA";
			DebugMapSelector.spawn_pos = new Vector3 (861.0f, -7.9f, -100);
		}
		else if (travelID == 4) {
			DebugMapSelector.sc_load_name = "ForestA";
			DebugMapSelector.spawn_pos = new Vector3 (-52.05584f, 1.08f, -100);
		}
		p3d.ClearVelocities (true);
		p3d.LockedPosition = true;
		CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
		CutsceneBlackScreen.fade = false;
		MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();
		MainScr.LoadingScreenObj.GetComponent<LoadingScreen> ().loading = true;

	}

	public override void OnTalk(){
		p3d.ClearVelocities (true);

		DialogueManager d = main.GetComponent<DialogueManager> ();
		Vector3 v = new Vector3 (0, 0, 0);
		d.push(new DialogueWait(30));
		d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		d.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
		DialogueQuestion question;

		// The option order must match the question.push indices below: sys_dia45 to sys_dia49 are
		// destinations 0 to 4, and ui_back is index 5, which has no actions.
		question = new DialogueQuestion (MainScr.GetString ("sys_dia24"), new string[] {MainScr.GetString ("sys_dia45"), MainScr.GetString ("sys_dia46"), MainScr.GetString ("sys_dia47"), MainScr.GetString ("sys_dia48"), MainScr.GetString ("sys_dia49"), MainScr.GetString ("ui_back")}, -1);

		d.push(question);
		question.push(0, new DialogueFunction(MusicFadeOut));
		question.push(0, new DialogueFunction(FadeBlackIn));
		question.push(0, new DialogueWait (180) );
		question.push(0, new DialogueFunction(Travel, 0));
		question.push(1, new DialogueFunction(MusicFadeOut));
		question.push(1, new DialogueFunction(FadeBlackIn));
		question.push(1, new DialogueWait (180) );
		question.push(1, new DialogueFunction(Travel, 1));
		question.push(2, new DialogueFunction(MusicFadeOut));
		question.push(2, new DialogueFunction(FadeBlackIn));
		question.push(2, new DialogueWait (180) );
		question.push(2, new DialogueFunction(Travel, 2));
		question.push(3, new DialogueFunction(MusicFadeOut));
		question.push(3, new DialogueFunction(FadeBlackIn));
		question.push(3, new DialogueWait (180) );
		question.push(3, new DialogueFunction(Travel, 3));
		question.push(4, new DialogueFunction(MusicFadeOut));
		question.push(4, new DialogueFunction(FadeBlackIn));
		question.push(4, new DialogueWait (180) );
		question.push(4, new DialogueFunction(Travel, 4));

		d.push(new DialogueWait(20));
		d.push(new DialogueWait(20, false));
		d.init();
	}
}
