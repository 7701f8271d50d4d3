/*
 * Handles pausing and the debug photo mode. Update latches Pause and CameraMode presses into
 * pauseInput and cameraModeInput. It also resumes the game, leaves photo mode, and pans and zooms
 * the camera in photo mode. FixedUpdate enters pause or photo mode from those same flags and sets
 * Time.timeScale to 0. Unity stops calling FixedUpdate at a time scale of 0, so every exit happens
 * in Update. Pause state, cameras and volumes live in MainScr's statics, and Unpause lets menus
 * request a resume through the same flag.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using XInputDotNetPure;

public class PauseScr : MonoBehaviour
{
    /// <summary>
    /// True while the free camera is active; while set, Pause presses can neither pause nor resume
    /// the game.
    /// </summary>
    public bool PhotoMode;
    /// <summary>
    /// Latched by Update and consumed by FixedUpdate (to pause) or by Update (to resume), so a
    /// press is not lost between the two loops.
    /// </summary>
    public bool pauseInput;
    public bool cameraModeInput;
    /// <summary>
    /// Set on each pause or resume and cleared in FixedUpdate once Pause is no longer held.
    /// </summary>
    public bool isPressingPause;
    public bool isPressingCamera;
    /// <summary>
    /// Pause presses needed to resume. Pausing resets it to 1, so one press resumes; a value of 3
    /// would take three presses (3 to 2, 2 to 1, then resume).
    /// </summary>
    public static int pauseInputBuffer = 0;
    /// <summary>
    /// Cleared by Unpause(silent: true) and set back to true after the next transition, so only
    /// that one transition is silent.
    /// </summary>
    private bool playSound = true;
    BlurOptimized BlurFX;
    AudioSource source;
    /// <summary>
    /// Orthographic size when photo mode started, used as the zoom-out limit.
    /// </summary>
    private float storedCameraSizeBeforePhoto;

    void Start()
    {
        BlurFX = MainScr.MainCameraObj.GetComponent<BlurOptimized>();
        source = this.GetComponent<AudioSource>();
        pauseInput = false;
        cameraModeInput = false;
    }

    void Update()
    {
        // Update input when not in a cutscene or loading a scene
        if (MainScr.sys_cutscene == 0 && MainScr.sys_scene_loading == 0)
        {
            if (Controller.isButtonPressedUpdate(Controller.Keys.Pause, true))
            {
                pauseInput = true;
            }
            if (Controller.isButtonPressedUpdate(Controller.Keys.CameraMode, true))
            {
                cameraModeInput = true;
            }
        }

        // Resuming is checked here rather than in FixedUpdate because FixedUpdate does not run
        // while the time scale is 0.
        if (MainScr.sys_paused == 1 && !PhotoMode && pauseInput)
        {
            if (pauseInputBuffer > 1)
            {
                pauseInputBuffer--;
            }
            else
            {
                MainScr.sys_paused = 0;
                if (playSound) source.PlayOneShot(GetComponent<MainScr>().generalSFX[2], MainScr.sfxVolume * MainScr.masterVolume);
                Time.timeScale = 1;
                isPressingPause = true;
                Controller.resumeRumble();
                // Clears the stored state of the Pause key so the press that resumed the game is not
                // read again as fresh input.
                Controller.keyState[(int)Controller.Keys.Pause] = 0;
            }
            // The press is consumed whether it resumed the game or only lowered the buffer.
            pauseInput = false;
            playSound = true;
        }

        if (MainScr.sys_debug == 1 && PhotoMode)
        {
            // Exit photomode
            if (cameraModeInput)
            {
                
                PhotoMode = false;
                if (playSound) source.PlayOneShot(GetComponent<MainScr>().generalSFX[2], MainScr.sfxVolume * MainScr.masterVolume);
                Time.timeScale = 1;
                isPressingCamera = true;
                Controller.resumeRumble();
                Controller.keyState[(int)Controller.Keys.Pause] = 0;
                cameraModeInput = false;
                pauseInput = false;
                playSound = true;
            }
            
            // Zoom in and out
            if (Time.timeScale == 0)
            {
                // SwitchItemL zooms out no further than the size saved on entry, and SwitchItemR
                // zooms in down to a size of 1; at a dT of 1/60 each frame changes the size by
                // 0.05.
                if (Controller.isButtonDownUpdate(Controller.Keys.SwitchItemL) && MainScr.MainCameraObj.orthographicSize < storedCameraSizeBeforePhoto) MainScr.MainCameraObj.orthographicSize += 0.05f * DeltaTimeGetter.dT * 60;
                if (Controller.isButtonDownUpdate(Controller.Keys.SwitchItemR) && MainScr.MainCameraObj.orthographicSize > 1) MainScr.MainCameraObj.orthographicSize -= 0.05f * DeltaTimeGetter.dT * 60;
            }

            // Move camera around
            if (Time.timeScale == 0)
            {
                // Panning moves the camera parent by the same 0.05 per 1/60 of dT along each held
                // direction.
                if (Controller.isButtonDownUpdate(Controller.Keys.Up))
                {
                    MainScr.CamMotherObj.transform.localPosition = new Vector3(MainScr.CamMotherObj.transform.localPosition.x, MainScr.CamMotherObj.transform.localPosition.y + 0.05f * DeltaTimeGetter.dT * 60, MainScr.CamMotherObj.transform.localPosition.z);
                }
                if (Controller.isButtonDownUpdate(Controller.Keys.Down))
                {
                    MainScr.CamMotherObj.transform.localPosition = new Vector3(MainScr.CamMotherObj.transform.localPosition.x, MainScr.CamMotherObj.transform.localPosition.y - 0.05f * DeltaTimeGetter.dT * 60, MainScr.CamMotherObj.transform.localPosition.z);
                }
                if (Controller.isButtonDownUpdate(Controller.Keys.Left))
                {
                    MainScr.CamMotherObj.transform.localPosition = new Vector3(MainScr.CamMotherObj.transform.localPosition.x - 0.05f * DeltaTimeGetter.dT * 60, MainScr.CamMotherObj.transform.localPosition.y, MainScr.CamMotherObj.transform.localPosition.z);
                }
                if (Controller.isButtonDownUpdate(Controller.Keys.Right))
                {
                    MainScr.CamMotherObj.transform.localPosition = new Vector3(MainScr.CamMotherObj.transform.localPosition.x + 0.05f * DeltaTimeGetter.dT * 60, MainScr.CamMotherObj.transform.localPosition.y, MainScr.CamMotherObj.transform.localPosition.z);
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // A press is dropped rather than kept if it arrives during loading, on the title or game
        // over screen, while dead, in a cutscene, in photo mode, or at a time scale other than 1.
        if (pauseInput)
        {
            // Pause
            if (!MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading && !DebugMapSelector.loading && !MainScr.TitleScreenObj.activeInHierarchy && !MainScr.GameOverScreenObj.activeInHierarchy && !Platformer3D.Dead && MainScr.sys_cutscene == 0 && !PhotoMode && Time.timeScale == 1)
            {
                MainScr.sys_paused = 1;
                pauseInputBuffer = 1;
                if (playSound) source.PlayOneShot(GetComponent<MainScr>().generalSFX[1], MainScr.sfxVolume * MainScr.masterVolume);
                Time.timeScale = 0;
                isPressingPause = true;
                pauseInput = false;
                playSound = true;
                Controller.pauseRumble();
            }
            else
            {
                pauseInput = false;
            }
        }

        // Photo mode only opens in debug mode, under the same conditions as pausing.
        if (cameraModeInput)
        {
            // Enter photomode
            if (!MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading && !DebugMapSelector.loading && !MainScr.TitleScreenObj.activeInHierarchy && !MainScr.GameOverScreenObj.activeInHierarchy && !Platformer3D.Dead && MainScr.sys_cutscene == 0 && MainScr.sys_debug == 1 && Time.timeScale == 1)
            {
                PhotoMode = true;
                storedCameraSizeBeforePhoto = MainScr.MainCameraObj.orthographicSize;
                if (playSound) source.PlayOneShot(GetComponent<MainScr>().generalSFX[1], MainScr.sfxVolume * MainScr.masterVolume);
                Time.timeScale = 0;
                isPressingCamera = true;
                cameraModeInput = false;
                playSound = true;
                Controller.pauseRumble();
            }
        }
        // When released, unlock press flag
        if (!Controller.isButtonDown(Controller.Keys.Pause))
        {
            // These release checks sit in FixedUpdate, so they do not run while the time scale is
            // 0.
            isPressingPause = false;
        }
        if (!Controller.isButtonDown(Controller.Keys.CameraMode) && MainScr.sys_debug == 1)
        {
            isPressingCamera = false;
        }
    }

    public void Unpause(bool silent = false)
    {
        // Used for the pause menu to call unpause
        pauseInput = true;
        // The resume itself happens on the next Update that sees pauseInput while paused.
        playSound = !silent;
        Controller.setInputFreeze(2);
    }
}
