using UnityEngine;
using TMPro;
using UnityStandardAssets.ImageEffects;

//Cutscene parent class
public class BaseCutscene : MonoBehaviour {

	#region Cutscene state management
    /// <summary>
    /// The fields under this header are reset by Reset() and driven at runtime by triggers and the
    /// step counter, so inspector edits to them do not persist through a replay.
    /// </summary>
    [Header("(IGNORE) Cutscene state management")]
	public GameObject main;
	public Platformer3D p3d; //set by triggers, do not change!
	private BoxCollider bc;
    public bool active = false;
    public bool allowSkip = false;
    public int skipStatus = 0; //should we skip?
    public bool cutsceneOver = false; //check if the cutscene has explicitly ended itself
    public float TriggerStep = 0; //time before cutscene is allowed to play
    public float step = 0; //general step/timer for what the cutscene does
    public float endCutsceneStep = 0; //this step will use step unless overridden (if !=0)
    public bool pauseStep = false;
	#endregion

	#region Blur management
    [Header("(IGNORE) Blur management")]
	public BlurOptimized BlurFX;
    public float BlurCurrentIntensity = 0;
    public float BlurMaxIntensity = 0;
    public float BlurSpeed = 0;
    public bool BlurScreen = false;
	#endregion

	#region Camera management
    [Header("(IGNORE) Camera management")]
	public float storedCameraScriptDistance;
    public float storedCameraClippingPlane;
    public Vector3 storedCameraScriptvecHeightOffset;
    #endregion

    // Cutscene specific properties - this tells the child classes how many checks we need to change things within the cutscene.
	#region Editable values
    [Header("EDITABLE VALUES")]
	public bool[] checks;
	#endregion
	
    //every cutscene needs to set the active bool to true in order to activate
    public void OnTriggerStay(Collider other) {
        // TriggerStep must pass 1 (about one frame at 60fps after load) so a player already inside
        // the box on spawn does not start the scene on the first frame.
        if (other.GetComponent<PlayerScr>() && TriggerStep > 1.0f && !active) {
            // p3d is taken from the global player object rather than from other, so it holds the
            // movement component even when the touching collider is a child of the player.
            p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();   //set p3d to the actual player object, and clean up the player's movement state
            p3d.idleTimer = 0;
            p3d.ClearVelocities(true);
            // A running player is switched to the brake animation so the scene does not open
            // mid-stride with velocity already cleared.
            if (p3d.anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerRun")) {
                p3d.anim.Play("PlayerBrake", -1, 0.0f);
            }
            FranChat.Disable();
            // Disabling the collider stops OnTriggerStay firing again; Reset() re-enables it, so
            // Reset must be called before the scene can replay.
            bc.enabled = false;
            active = true;
        }
    }

    //reset values
	public void Reset() {
        bc.enabled = true;
        active = false;
        allowSkip = false;
        skipStatus = 0;
        cutsceneOver = false;
        TriggerStep = 0;
        step = 0;
        endCutsceneStep = 0;
        pauseStep = false;
        // Every check flag is cleared; an empty array is fine, a null one throws.
        for (int i = 0; i < checks.Length; i++) {
            checks[i] = false;
        }
    }

	#region Music management
    public void MusicControl(int track) {
        MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(track, true, true);
    }

    public void MusicControlNoLoop(int track) {
        MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(track, true, false);
    }

    public void MusicFade() {
		MainScr.MusicControllerObj.GetComponent<MusicController>().fadeOut = true;
    }

    public void MusicStopAll() {
		MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
		MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);
    }

    public void MusicPause() {
        MainScr.MusicControllerObj.GetComponent<MusicController>().PauseSong();
    }

    public void MusicResume() {
        MainScr.MusicControllerObj.GetComponent<MusicController>().ResumeSong();
    }
	#endregion
	
	#region Fade Functions
    public void FadeIn() {
        // 0.05 per tick takes about 20 ticks to go from clear to black.
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
        CutsceneBlackScreen.fade = true;
    }

    public void FadeIn(float FadeSpd) {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = FadeSpd;
        CutsceneBlackScreen.fade = true;
    }

    public void FadeInInstant() {
        // Alpha is forced to 1 so the screen is black on this frame instead of fading.
        CutsceneBlackScreen.fade = true;
        CutsceneBlackScreen.CutsceneBlackScreenalpha = 1;
    }

    public void FadeOut() {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
        CutsceneBlackScreen.fade = false;
    }

    public void FadeOut(float FadeSpd) {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = FadeSpd;
        CutsceneBlackScreen.fade = false;
    }

    public void FadeOutInstant() {
        // Speed 1 removes the full alpha in a single tick.
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 1;
        CutsceneBlackScreen.fade = false;
    }
	#endregion

	#region Skip Functions
    public void AllowSkipTrue() {
        allowSkip = true;
    }

    public void AllowSkipFalse() {
        allowSkip = false;
    }
	#endregion

	#region Animation functions

    public void AnimMouth(GameObject go)
	{
	}

	#endregion

	#region Cutscene management
	
	//show the date/location screen
    public void ShowDateLocation() {
        DateLocationScr.mode = 1;
    }

	//hide the date/location screen
    public void HideDateLocation() {
		DateLocationScr.mode = 0;
    }

	//zoom camera out, spd is hardly ever greater than 1
    public void CameraZoom(float zoom, float spd) {
        MainScr.CameraScript2D.SetCameraZoom(zoom, spd);
    }

    public void ResetCameraZoom()
	{
		MainScr.CameraScript2D.ResetCamera();
	}

	//shake the screen, duration is in seconds, intensity is a number between 0 and 1
    public void ShakeScreen(float duration, float intensity) {
        CameraScript.shakeScreen(duration, intensity, 0, 30f);
    }

	//force face the player to the left
	public void PlayerFaceLeft()
	{
		MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection.x = -1;
		MainScr.PlayerObj.GetComponent<Platformer3D>().intendedFacingDirection.x = -1;
	}

	//force face the player to the right
	public void PlayerFaceRight()
	{
		MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection.x = 1;
		MainScr.PlayerObj.GetComponent<Platformer3D>().intendedFacingDirection.x = 1;
	}

	//force strafe the player right for v amount...
	public void PlayerVelocity(float v)
	{
		MainScr.PlayerObj.GetComponent<Platformer3D>().forwardExtraVelocity = new Vector3(v, 0.0f, 0.0f);
	}

	//locks or unlocks the camera to pre-determined quadrants.
	public void CameraQuadrant(int lockto)
	{
		if (lockto == 0)
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
		else
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
	}

	//does the cutscene step increase over time?
	public void ManageStep(int paused)
	{
		if (paused == 0) 
		{
			pauseStep = false;
		}
		else
			pauseStep = true;
	}

	//run at the start of every cutscene to stop skipping...
	public void CheckSkip() {
        // Any value other than 0 here blocks NPC talking in BaseNPC.FixedUpdate.
        MainScr.sys_cutscene = 1;      //display no gui
        MainScr.GameHUDObj.transform.gameObject.SetActive(false);
        if (p3d != null) {
            p3d.idleTimer = 0;
        }
        else {
            p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        }
        if (!pauseStep)
            step += 1 * Time.deltaTime * 60;


        if (Controller.isButtonPressed(Controller.Keys.Pause, false)) {		//we need to skip this BULLSHIT!
			if (allowSkip) {
				// The first press only shows the prompt; the second ends the scene. Presses while
				// allowSkip is false are not counted.
				skipStatus++;
				if (skipStatus == 1) {
					CutsceneSkipPrompt.textOffset = 60;
                    CutsceneSkipPrompt.SetVisible(true);
				}
				else if (skipStatus == 2)
					EndCutsceneAbrupt();
			}
        }
    }
	
	//turns off all 2D cutscene things when exiting the cutscene in order for the 3D cutscene to control them.
	public void Manage2DCam(bool enabled)
	{
		if (!enabled) {
			MainScr.CamMotherObj.transform.gameObject.GetComponent<CameraScript2D>().enabled = false;
			MainScr.MainCameraObj.transform.gameObject.SetActive(false);
		}
	}

	#endregion

	#region Blur management

    public void ActivateBlur(float maxvalue, float speed) {
		BlurScreen = true;
		BlurMaxIntensity = maxvalue;
        BlurSpeed = speed;
        BlurFX.enabled = true;
    }
	#endregion

	#region End cutscene management

    //gently end a cutscene, set cutsceneOver to true in your concrete class to finish the cutscene from its own script!
    public void EndCutscene() {
        allowSkip = false;
        active = false;
        // Open dialogue is closed first so its box does not stay on screen over the ending fade.
        if (main.GetComponent<DialogueManager>().IsActive)
            main.GetComponent<DialogueManager>().EndDialogue(true, true);
        // The gentle ending uses the slow fade speed; EndCutsceneAbrupt is the same except for the
        // medium speed.
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
        CutsceneBlackScreen.fade = true;
        CutsceneSkipPrompt.SetVisible(false);
        // Set last so PostCutsceneSequence sees it only after all the ending state above is in
        // place.
        cutsceneOver = true;
    }
	
    public void EndCutsceneAbrupt() {
        allowSkip = false;
        active = false;
		
        if (main.GetComponent<DialogueManager>().IsActive)
            main.GetComponent<DialogueManager>().EndDialogue(true, true);
		CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdMedium;
        CutsceneBlackScreen.fade = true;
        CutsceneSkipPrompt.SetVisible(false);
        cutsceneOver = true;
    }
	#endregion

    //MAIN GUTS OF CUTSCENE, trigger spawning etc.
	#region Cutscene Program
	
	//Your custom cutscene script should deal with all the individual steps within MainCutsceneSequence()
    //if the game defaults out to this, the cutscene wasn't compatable.
    protected virtual void MainCutsceneSequence() {
		
    }

    //Once cutsceneOver is set to true, this code is executed.

    protected virtual void PostCutsceneSequence() {
        
    }
	#endregion
	
    //FIXED LOOP
	#region Engine Loops

	#region Blur
    public void BlurUpdate() {
        if (BlurScreen) {	//if the game is currently blurring...
            // MoveTowards also lowers the intensity when BlurMaxIntensity is below it, so setting
            // the max to 0 fades the blur out.
            BlurCurrentIntensity = Mathf.MoveTowards(BlurCurrentIntensity, BlurMaxIntensity, BlurSpeed * 60 * Time.deltaTime);   //increase the current blur...
            BlurFX.blurIntensity = BlurCurrentIntensity;    //set the current blur to the real thing...
            // The effect turns off only while fading toward zero, once within 0.2, and the
            // intensity is snapped to 0 so no faint blur remains.
            if (BlurCurrentIntensity <= 0.2f && BlurMaxIntensity == 0) {    //if blur is gone...
                BlurFX.blurIntensity = 0;
                BlurScreen = false;
                BlurFX.enabled = false;
            }
        }
    }
	#endregion
	
    private void Update() {
        // bc is fetched lazily here, so OnTriggerStay and Reset throw if they run before the first
        // Update.
        if (bc == null)
            bc = GetComponent<BoxCollider>();
        // TriggerStep is capped near 5 so it cannot grow without bound; only the test against 1
        // uses it.
        if (TriggerStep < 5.0f)
            TriggerStep += 1 * Time.deltaTime * 60;
    }
    private void FixedUpdate() {
        // The main sequence runs before the post sequence each physics tick, so a cutsceneOver set
        // inside the main sequence is handled on the same tick.
        MainCutsceneSequence();
        PostCutsceneSequence();
    }
	#endregion
}
