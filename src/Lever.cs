/*
 * A one-time switch: the first interaction plays feedback, may show a line of dialogue, records
 * EventFlag in the save data and enables the linked elevator and objects; later interactions only
 * show a fixed message. The lever model is tweened to 90 degrees on x once, guarded by isTweened,
 * either in Start when the save already holds the flag or in FixedUpdate after activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lever : BaseNPC
{
	[Header ("-------")]
	public GameObject LeverObj;
	public bool activated;
	bool isTweened;
	float step;
	public int EventFlag;
	public string InteractionDia;
	public Elevator elevatorToActivate;
	public GameObject objToActivate;
	public GameObject objToActivate2;
	public bool TextWait = true;
	
	void Start() { 
	
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		
		// Restored from save: the same tween as in FixedUpdate, but with 1 instead of 90 as the
		// fourth argument.
		if (GameData.current.MomoEvent[EventFlag] == 1) {
			activated = true;
			if (!isTweened) {
				isTweened = true;

				Vector3 currRotate = LeverObj.transform.eulerAngles;
				new Tween("easeInOutElastic", 0f, 90f, 1, 2f, -4f, (v,t)=>{
					currRotate.x = v;
					LeverObj.transform.eulerAngles = currRotate;
				}, ()=>{});


			}
		}
	}
	
	public override void OnTalk() {
		
		if (activated == false) {
			if (main.GetComponent<DialogueManager>().IsActive)
				main.GetComponent<DialogueManager>().EndDialogue(true, true);
			InputBoxPrompt.mode = (int)InputBoxPrompt.Mode.Hide;
			MainScr.audioHandler.PlayOneShot(GetComponent<AudioSource>(), GetComponent<AudioSource>().clip, AudioHandler.AudioType.SFX,false,true,0f);
			Controller.setRumble(0.5f,0.5f,0.1f,0);
			CameraScript.shakeScreen(20,20,0, 30f);
			// An empty InteractionDia skips the dialogue; TextWait picks DialogueTextWait over
			// DialogueText.
			if (InteractionDia != string.Empty) {
				DialogueManager d = main.GetComponent<DialogueManager>();
				Vector3 textPosition = new Vector3 (0, 0, 0);
				d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
				d.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
				d.push(new DialogueWait(90));
				if (TextWait) d.push(new DialogueTextWait(MainScr.GetString(InteractionDia), textPosition));
				else d.push(new DialogueText(MainScr.GetString(InteractionDia), textPosition));
				d.init();
			}
					
		
			// The save flag is written and linked objects enabled before activated is set, so any
			// later talk takes the else branch.
			PlayerInRange = false;
			GameData.current.MomoEvent[EventFlag] = 1;
			if (elevatorToActivate != null)
				elevatorToActivate.Active = true;
			if (objToActivate != null)
				objToActivate.transform.gameObject.SetActive(true);
						
			if (objToActivate2 != null)
				objToActivate2.transform.gameObject.SetActive(true);
			activated = true;
		} else if (activated) {
			DialogueManager d = main.GetComponent<DialogueManager>();
			Vector3 textPosition = new Vector3 (0, 0, 0);
			d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
			d.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
			d.push(new DialogueTextWait(MainScr.GetString("sys_dia19"), textPosition));
			d.init();
		}
	}

	protected override void FixedUpdate (){
		
		base.FixedUpdate ();
		
		if (activated && !isTweened) {
			isTweened = true;

			Vector3 currRotate = LeverObj.transform.eulerAngles;
			new Tween("easeInOutElastic", 0f, 90f, 90, 2f, -4f, (v,t)=>{
				currRotate.x = v;
				LeverObj.transform.eulerAngles = currRotate;
			}, ()=>{});

		}
	}
}
