/*
 * Shows a yes/no warp prompt when the player talks to this NPC. On the first choice it fades the
 * screen and music, waits, then loads another scene through DebugMapSelector. Gates whose
 * sceneName is "Library" record the current scene and player position in static fields before
 * asking. Non-custom gates elsewhere send the player back to that recorded spot, and custom gates
 * use their own sceneName and warpPos.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LibraryWarpNPC : BaseNPC {

	public static string LibraryWarpReturnScene;
	public static Vector3 LibraryWarpReturnPos;

	public bool customWarpGate;
	public string stringWarpLocation;
	public string sceneName;
	public Vector3 warpPos;

	private CameraScript2D cs2d;
	private DialogueManager dm;

	void Awake(){
		cs2d = MainScr.CamMotherObj.GetComponent<CameraScript2D> ();
		dm = MainScr.MainObj.GetComponent<DialogueManager> ();
	}

	void FadeBlackIn(){
		CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.015f;
		CutsceneBlackScreen.fade = true;
	}
	void FadeBlackOut(){
		CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
		CutsceneBlackScreen.fade = false;
	}
	void MusicFadeOut(){
		MainScr.MusicControllerObj.GetComponent<MusicController> ().fadeOut = true;
	}

	void WarpToLibrary(){
		cs2d.disableLerping = false;
		cs2d.lockToQuadrants = false;

		// This runs as the last step of the OnTalk dialogue, so that dialogue is still open and is
		// closed before the map loads.
		if (dm.IsActive) {
			dm.EndDialogue (true, true);
		}
		DebugMapSelector.debugOption = false;
		// The destination is chosen in priority order: the Library at a fixed spawn, then a custom
		// gate's own target, otherwise the spot recorded by the last Library gate the player spoke
		// to.
		if (sceneName == "Library") {
			DebugMapSelector.sc_load_name = sceneName;
			DebugMapSelector.spawn_pos = new Vector3 (212.0f, 27.0f, -100);
		} else if(customWarpGate) {
			DebugMapSelector.sc_load_name = sceneName;
			DebugMapSelector.spawn_pos = warpPos;
		} else {
			DebugMapSelector.sc_load_name = LibraryWarpReturnScene;
			DebugMapSelector.spawn_pos = LibraryWarpReturnPos;
		}
		p3d.ClearVelocities (true);
		// The player is frozen and faced right for the load, and the loading-screen flag is set
		// after LoadMap is requested.
		p3d.LockedPosition = true;
		p3d.facingDirection.x = 1;
		CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
		CutsceneBlackScreen.fade = false;
		MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();
		MainScr.LoadingScreenObj.GetComponent<LoadingScreen> ().loading = true;
	}

	public override void OnTalk(){
		p3d.ClearVelocities (true);

		if (sceneName == "Library") {
			// Recorded before the question is asked, so it is overwritten even if the player
			// declines.
			string scene_name = SceneManager.GetActiveScene ().name;
			LibraryWarpReturnScene = scene_name;
			LibraryWarpReturnPos = MainScr.PlayerObj.transform.position;
		}

		DialogueManager d = main.GetComponent<DialogueManager> ();
		Vector3 v = new Vector3 (0, 0, 0);
		d.push(new DialogueWait(30));
		d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		d.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
		DialogueQuestion question;

		if (sceneName == "Library") {
			question = new DialogueQuestion (MainScr.GetString ("sys_dia15"), new string[] {MainScr.GetString ("sys_dia04"), MainScr.GetString ("sys_dia05")}, -1);
		} else {
			if (!customWarpGate) {
				// Non-custom gates always use the generic prompt key, replacing any inspector
				// value.
				stringWarpLocation = "sys_dia14";
			}
			question = new DialogueQuestion (MainScr.GetString (stringWarpLocation), new string[] {MainScr.GetString ("sys_dia04"), MainScr.GetString ("sys_dia05")}, -1);
		}

		d.push(question);
		// Only option 0 has actions: a slow fade to black at speed 0.015, a music fade, a 180-unit
		// wait and then the warp. The other choice just closes the dialogue.
		question.push(0, new DialogueFunction(FadeBlackIn));
		question.push(0, new DialogueFunction(MusicFadeOut));
		question.push(0, new DialogueWait (180) );
		question.push(0, new DialogueFunction(WarpToLibrary));
		d.push(new DialogueWait(20));
		d.push(new DialogueWait(20, false));
		d.init();
	}
}
