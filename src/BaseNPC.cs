using UnityEngine;
using TMPro;

public class BaseNPC : MonoBehaviour {
    [Header("---BASE NPC---")]
    public bool isNPC = false;      //not talkable
    public GameObject ModelObj; //model object
    public string promptString;     //displays a prompt string to the player if within range of an object (telling the player to press X, for example)
    [Header("---IGNORE---")]
	public GameObject main;	//set manually without referencing!
    public bool PlayerInRange = false;     //player is in range to access this npc
    public float modelAngle = 0;
    public Platformer3D p3d;
    public BoxCollider bc;
    public Animator anim; //may not be used?
    public Animator playerAnim;
    public AudioSource source;

    [Header("---IGNORE - used for moving the player when talking to an npc---")]
    private BaseNPCProperties bnp;
    private float PlayerTargetPosition;
    public bool PlayerIsMoving = false;
    public float ManualFacing = 1.0f;   //for special cases where the NPC doesn't have a bnp, we need to adjust the 'distance' which the player is moved

    private void Start() {
        bc = GetComponent<BoxCollider>();
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        bnp = GetComponent<BaseNPCProperties>();
        anim = GetComponent<Animator>();
        playerAnim = MainScr.PlayerObj.GetComponent<Animator>();
        source = GetComponent<AudioSource>();
        OnStart();
    }

    private void AnimationEnd() {
    }

    public void PlayerWalkToTalk() {
        if (bnp != null)
        {
            // Camphor NPCs set the player target on the side opposite their facing direction and
            // 1.85 units away; others use 1.5 units on the facing side.
            if (GetComponent<CamphorNPCProperties>())
                PlayerTargetPosition = this.transform.position.x + 1.85f * bnp.facingDirection.x * -1;
            else
                PlayerTargetPosition = this.transform.position.x + 1.5f * bnp.facingDirection.x;
        }
        else
        {
            // Without BaseNPCProperties, ManualFacing sets the side and distance, e.g. 1 gives
            // +1.5 and -1 gives -1.5.
            PlayerTargetPosition = this.transform.position.x + 1.5f * ManualFacing;
        }
        int newFacing;
        if (PlayerTargetPosition > MainScr.PlayerObj.transform.position.x)
        {
            newFacing = 1;
        }
        else
        {
            newFacing = -1;
        }
        p3d.facingDirection.x = newFacing;
        p3d.intendedFacingDirection.x = newFacing;
        // Positions are compared by Mathf.Ceil, so being in the same whole unit counts as arrived,
        // e.g. 2.1 and 2.9 both give 3.
        if (Mathf.Ceil(MainScr.PlayerObj.transform.position.x) != Mathf.Ceil(PlayerTargetPosition))
            playerAnim.Play("PlayerWalkToNPC");
        // The player is pushed at 4 units toward the target until FixedUpdate sees arrival and
        // clears the push.
        p3d.forwardExtraVelocity = new Vector3(4 * newFacing, 0, 0);
        PlayerIsMoving = true;
    }

    public virtual void OnStart() {

    }

    public virtual void OnTalk() {

    }

    protected virtual void FixedUpdate() {
        if (main == null)
            main = MainScr.MainObj;
        if (Controller.isButtonDown(Controller.Keys.Interact)) {
            if (PlayerInRange) {
                if (p3d.Grounded) {
                    // Talking needs the interact button, the player in range and on the ground,
                    // and no cutscene running.
                    if (MainScr.sys_cutscene == 0) {
                        OnTalk();
                    }
                }
            }
        }
        if (PlayerIsMoving)
        {
            if (Mathf.Ceil(MainScr.PlayerObj.transform.position.x) == Mathf.Ceil(PlayerTargetPosition))
            {
                // On arrival the player turns to face the NPC.
                float newFacing = Mathf.Sign(this.transform.position.x - MainScr.PlayerObj.transform.position.x);
                p3d.facingDirection.x = newFacing;
                p3d.intendedFacingDirection.x = newFacing;
                playerAnim.Play("PlayerIdle");
                p3d.forwardExtraVelocity = new Vector3(0, 0, 0);
                PlayerIsMoving = false;
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider other) {

    }

	protected virtual void OnTriggerStay(Collider other) {
		if (this.enabled) {
            //check if this npc isn't an NPC and can be clicked from anywhere
            if (!isNPC) {
                if (other.GetComponent<PlayerScr>() && p3d.Grounded) {
                    PlayerInRange = true;
                    InputBoxPrompt.text = promptString;
                    InputBoxPrompt.mode = 1;
                }
            }
            else if (other.GetComponent<PlayerScr>() && p3d.Grounded) {
                PlayerInRange = true;
                InputBoxPrompt.text = promptString;
                InputBoxPrompt.mode = 1;
            }

        }
    }

    /// <summary>
    /// Leaving any trigger on this object clears range and hides the prompt, whatever collider
    /// left.
    /// </summary>
    protected virtual void OnTriggerExit() {
        if (this.enabled) {
            PlayerInRange = false;
            InputBoxPrompt.mode = 0;
        }
    }

    /// <summary>
    /// The prompt is hidden on destroy so it does not stay up after the NPC is gone.
    /// </summary>
    public void OnDestroy() {
        PlayerInRange = false;
        InputBoxPrompt.mode = 0;
    }

    //zoom camera out, spd is hardly ever greater than 1
    public void CameraZoom(float zoom, float spd) {
        MainScr.CameraScript2D.SetCameraZoom(zoom, spd);
    }

	//return camera to normal zoom
    public void ResetCameraZoom() {
        if (MainScr.CameraScript2D != null)
            MainScr.CameraScript2D.ResetCamera();
    }
}
