/*
 * Base behaviour for interactable side events. At start it removes itself based on two event
 * flags. While the grounded player stands in its trigger it shows an action prompt, and it calls
 * OnTalk when the Pause button is pressed there outside a cutscene. SideEventFran overrides OnTalk
 * to queue a slow fade through the dialogue manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SideEvent : MonoBehaviour
{
    [Header("---CONDITIONS---")]
    public int SpawnFlag;
    public int DespawnFlag;

    [Header("---IGNORE---")]
    public GameObject main;
    public bool PlayerInRange;
    public float modelAngle;
    public Platformer3D p3d;

    // Use this for initialization
    void Start()
    {
        // Removed if the despawn flag is already 1 or the spawn flag is still 0; Destroy takes
        // effect at frame end, so the rest of Start still runs.
        if (GameData.current.MomoEvent[DespawnFlag] == 1 || GameData.current.MomoEvent[SpawnFlag] == 0)
        {
            Destroy(gameObject);
        }
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
    }

    public virtual void OnTalk()
    {
    }

    public void FadeIn()
    {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
        CutsceneBlackScreen.fade = true;
    }

    public void FadeIn(float FadeSpd)
    {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = FadeSpd;
        CutsceneBlackScreen.fade = true;
    }

    /// <summary>
    /// Jumps straight to opaque by setting alpha to 1, leaving the fade speed unchanged.
    /// </summary>
    public void FadeInInstant()
    {
        CutsceneBlackScreen.fade = true;
        CutsceneBlackScreen.CutsceneBlackScreenalpha = 1;
    }

    public void FadeOut()
    {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = 0.05f;
        CutsceneBlackScreen.fade = false;
    }

    public void FadeOut(float FadeSpd)
    {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = FadeSpd;
        CutsceneBlackScreen.fade = false;
    }

    virtual protected void FixedUpdate()
    {
        if (main == null)
        {
            // main is fetched lazily here, before OnTalk can run, so OnTalk overrides can rely on
            // it.
            main = MainScr.MainObj;
        }

        if (Controller.isButtonDown(Controller.Keys.Pause) && PlayerInRange && p3d.Grounded && MainScr.sys_cutscene == 0)
        {
            OnTalk();
        }
    }

    virtual protected void OnTriggerEnter(Collider other)
    {
    }

    virtual protected void OnTriggerStay(Collider other)
    {
        if (enabled && other.GetComponent<PlayerScr>() != null && p3d.Grounded)
        {
            PlayerInRange = true;

            InputBoxPrompt.text = "prompt_16";
            InputBoxPrompt.mode = (int)InputBoxPrompt.Mode.Action;
        }
    }

    public void OnTriggerExit()
    {
        if (enabled)
        {
            PlayerInRange = false;
            InputBoxPrompt.mode = (int)InputBoxPrompt.Mode.Hide;
        }
    }

    /// <summary>
    /// Hides the prompt if the event is destroyed while the player is in range.
    /// </summary>
    public void OnDestroy()
    {
        PlayerInRange = false;
        InputBoxPrompt.mode = (int)InputBoxPrompt.Mode.Hide;
    }
}

public class SideEventFran : SideEvent
{
    [Header("---SPECIFICS---")]
    private bool test;

    override public void OnTalk()
    {
        DialogueManager dm = main.GetComponent<DialogueManager>();

        dm.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));

        dm.init();
    }
}
