/*
 * Gate NPC whose mist level drops by one for each of four event counters, destroying the gate at
 * zero and otherwise playing the matching mist effect; talking to it shows a system message.
 */
using UnityEngine;

public class SaoraDoor : BaseNPC {
	
	[Header("-------")]
	public int MistLevel = 4;
	public int DestroyFlag = -1;
    public ParticleSystem[] MistFX;
	public GameObject doorMesh;
	
	public GameObject collision;

    private bool open;

    private float step;

	// Use this for initialization
	void Start () {
		// For example, starting at 4 with two of the counters at 1 leaves 2, so MistFX[2] plays.
		MistLevel = MistLevel - GameData.current.MomoEvent[151] - GameData.current.MomoEvent[152] - GameData.current.MomoEvent[153] - GameData.current.MomoEvent[154];
        if(MistLevel == 0) {
            Destroy(gameObject);
        }
        else {
            MistFX[MistLevel].Play();
        }
        
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
	}

    //
    // If the player talks to the gate, the system message is shown.
    //
    public override void OnTalk() {
        DialogueManager dm = main.GetComponent<DialogueManager>();
        Vector3 v1 = new Vector3(0f, 0f);
        dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
        dm.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
        dm.push(new DialogueTextWait(MainScr.GetString("sys_dia20"), v1, 60));
        // The queued entries are shown only after init is called.
        dm.init();
    }

    // Update is called once per frame
    protected override void FixedUpdate () {
        base.FixedUpdate();
    }
}
