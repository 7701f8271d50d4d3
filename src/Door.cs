/*
 * Runs a door the player talks to. An unlocked door opens at once; a door locked by an event flag
 * shows a system message until that flag is set; a door locked by an item opens with an unlock
 * message once the item is held. Opening plays the sound and effect, then FixedUpdate counts
 * frames, slides the mesh by DoorDisplacement.y and finally hides the blocking collision object.
 * Hint sprites pop up with the closed message and shrink away when the player leaves range.
 */
using UnityEngine;

public class Door : BaseNPC
{
    [Header("-------")]

    public GameObject doorMesh;
    private Vector3 doorMeshInitPos;
    public GameObject collision;
    public ParticleSystem MoveFx;
    public bool open = false;
    bool isTweened = false;
    float step = 0;

    public bool AutomaticallyOpen;
    public bool DisplayHint = false;

    public Vector3 DoorDisplacement = new Vector3(0, 3, 0);

    public bool lockedDoor = false;
    public bool lockedByEventFlag = false;
    /// <summary>
    /// Used as a MomoEvent index whenever lockedByEventFlag is set.
    /// </summary>
    public int EventFlagKey = -1;
    public bool lockedByItem = false;
    public int ItemKey = 0;
    /// <summary>
    /// A MomoEvent index set to 1 when the door opens; at load, a value of 1 destroys the door. A
    /// value of -1 turns this off.
    /// </summary>
    public int DestroyFlag = -1;
    public string UnlockedDia;

    SpriteRenderer[] HintSprites;

    Tween t;
    static OnComplete dn;

    private void Start()
    {
        if (DestroyFlag >= 0 && GameData.current.MomoEvent[DestroyFlag] == 1)
            Destroy(this.gameObject);

        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();

        doorMeshInitPos = doorMesh.transform.position;

        if (AutomaticallyOpen && lockedByEventFlag)
        {
            if (GameData.current.MomoEvent[EventFlagKey] == 1)
            {
                collision.transform.gameObject.SetActive(false);
                this.GetComponent<BoxCollider>().enabled = false;

                // A door whose flag is already set starts open, raised a fixed 3 units, with its
                // colliders off.
                Vector3 z = new Vector3(doorMeshInitPos.x, doorMeshInitPos.y + 3, doorMeshInitPos.z);
                doorMesh.transform.position = z;
            }
        }

        HintSprites = new SpriteRenderer[2];
        HintSprites = GetComponent<Transform>().GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < HintSprites.Length; i++)
        {
            HintSprites[i].transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the destroy flag, if one is given, every call, but the sound, effects and opening run only once.
    /// </summary>
    void OpenDoor()
    {
        if (DestroyFlag >= 0)
            GameData.current.MomoEvent[DestroyFlag] = 1;

        if (!open)
        {
            InputBoxPrompt.mode = 0;
            MoveFx.Play();

            AudioSource a = GetComponent<AudioSource>();
            if (a)
            {
                MainScr.audioHandler.PlayOneShot(a, a.clip, AudioHandler.AudioType.SFX, false, true, 0);
            }

            // This object's box collider goes off at once, while the collision object is hidden
            // only later in FixedUpdate.
            GetComponent<BoxCollider>().enabled = false;

            if (DisplayHint)
            {
                for (int i = 0; i < HintSprites.Length; i++)
                {
                    HintSprites[i].transform.gameObject.SetActive(false);
                }
            }

            open = true;
        }
    }

    void ClosedDialogue()
    {
        if (DisplayHint)
        {
            for (int i = 0; i < HintSprites.Length; i++)
            {
                HintSprites[i].transform.gameObject.SetActive(true);
            }
            this.t = new Tween("elastic", 0, 0.35f, 30, -5, 3, delegate (float v, float t) {
                for (int i = 0; i < HintSprites.Length; i++)
                {
                    HintSprites[0].transform.localScale = new Vector3(0.35f, v, 1f);
                    HintSprites[1].transform.localScale = new Vector3(0.2f, v - 0.15f, 1f);
                }
            }, delegate () { });
        }

        DialogueManager manager = main.GetComponent<DialogueManager>();
        // Keeps the camera where it is when this message ends; next restores the flag to true
        // afterwards.
        manager.resetCameraOnEnd = false;
        Vector3 d = new Vector3(0, 0, 0);
        {
            manager.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
            manager.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
            manager.push(new DialogueTextWait(MainScr.GetString("sys_dia02"), d));
        }
        // push and init are ignored while another dialogue step is running, so this message is not
        // stacked on one already in progress.
        manager.init();
    }

    protected override void OnTriggerExit()
    {
        // Once the door is open, leaving the trigger no longer clears PlayerInRange.
        if (this.enabled && !open)
        {
            PlayerInRange = false;
            InputBoxPrompt.mode = 0;
        }
    }

    public override void OnTalk()
    {
        if (!lockedDoor)
        {
            OpenDoor();
        }
        else {
            if (lockedByEventFlag)
            {
                // A set flag does nothing here; FixedUpdate opens the door instead.
                if (GameData.current.MomoEvent[EventFlagKey] == 0)
                {
                    ClosedDialogue();
                }
            }
            else {
                if (lockedByItem)
                {
                    // Holding the item while the door is already open does nothing; lacking the
                    // item shows the closed message.
                    if (GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef(ItemKey)) && !open)
                    {
                        DialogueManager manager = main.GetComponent<DialogueManager>();
                        Vector3 d = new Vector3(0, 0, 0);
                        manager.resetCameraOnEnd = false;
                        manager.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
                        manager.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
                        if (UnlockedDia == string.Empty)
                        {
                            manager.push(new DialogueTextWait("?UnlockDia?", d));//Shown when UnlockedDia is not set for this door
                        }
                        else {
                            manager.push(new DialogueTextWait(MainScr.GetString(UnlockedDia), d));
                        }
                        manager.init();

                        // The door opens while its unlock message is showing, not after it.
                        OpenDoor();
                    }
                    else if (!GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef(ItemKey)))
                    {
                        ClosedDialogue();
                    }
                }
            }
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (lockedByEventFlag)
        {
            // This is checked every tick, so once the flag is set, OpenDoor sets DestroyFlag again
            // each tick; the opening itself runs once.
            if (GameData.current.MomoEvent[EventFlagKey] == 1)
            {
                OpenDoor();
            }
        }
        if (open)
        {
            // step counts 60 Hz frames: the mesh starts moving after 40 (about 0.67 s) and the
            // collision object is hidden after 60 (1 s).
            step += 60 * Time.deltaTime;
            if (step > 40)
            {
                Vector3 d = new Vector3(doorMeshInitPos.x, doorMeshInitPos.y + DoorDisplacement.y, doorMeshInitPos.z);
                // Only the y of DoorDisplacement is used. Each tick closes a fraction of the
                // remaining gap: 1.2% at a 0.02 s step.
                doorMesh.transform.position = Vector3.Lerp(doorMesh.transform.position, d, 0.01f * 60 * Time.deltaTime);
            }
            if (step > 60)
            {
                collision.transform.gameObject.SetActive(false);
            }
        }

        if (DisplayHint)
        {
            if (!PlayerInRange)
            {
                for (int i = 0; i < HintSprites.Length; i++)
                {
                    // At a 0.02 s step the factor is 1.02, which Lerp clamps to 1, so the hints
                    // drop straight to zero scale.
                    HintSprites[i].transform.localScale = Vector3.Lerp(HintSprites[i].transform.localScale, Vector3.zero, 0.85f * 60 * Time.deltaTime);
                }
            }
        }
    }
}
