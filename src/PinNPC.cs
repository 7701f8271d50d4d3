/*
 * Chooses what talking does from MomoEvent flags. While flag 94 is 0 it plays three lines. After
 * that, until flag 109 is set, it starts the optional garden cutscene while flag 170 is 0, or else
 * plays two lines. Once flag 245 is 1, FixedUpdate disables the component and OnTalk only stops
 * the player.
 */
using System;
using UnityEngine;

public class PinNPC : BaseNPC
{
	private void ActivateOptionalGardenCutscene()
	{
		// Ends a running dialogue first, so the cutscene does not start under it.
		if (this.main.GetComponent<DialogueManager>().IsActive)
		{
			this.main.GetComponent<DialogueManager>().EndDialogue(true, true);
		}
		// Found by exact scene name on each call, so renaming that object leaves Find returning
		// null and the next line throwing.
		this.OptionalGardenCutscene = GameObject.Find("Pin Cutscene (3)");
		this.OptionalGardenCutscene.transform.gameObject.GetComponent<PinCutscene3>().enabled = true;
		this.OptionalGardenCutscene.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		if (GameData.current.MomoEvent[245] == 0)
		{
			if (GameData.current.MomoEvent[94] == 0)
			{
				DialogueManager dialogueManager = this.main.GetComponent<DialogueManager>();
				Vector3 localPosition = new Vector3(0f, 0f, 0f);
				dialogueManager.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
				dialogueManager.push(new DialogueWait(45));
				dialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCPinObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("pin_dia05"), MainScr.NPCPinObj, new Vector2(0f, 2.5f), true, true));
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCPinObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("pin_dia06"), MainScr.NPCPinObj, new Vector2(0f, 2.5f), true, true));
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCPinObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("pin_dia07"), MainScr.NPCPinObj, new Vector2(0f, 2.5f), true, true));
				dialogueManager.init();
			}
			else if (GameData.current.MomoEvent[109] == 0)
			{
				if (GameData.current.MomoEvent[170] == 0)
				{
					this.ActivateOptionalGardenCutscene();
				}
				else
				{
					DialogueManager dialogueManager = this.main.GetComponent<DialogueManager>();
					Vector3 localPosition2 = new Vector3(0f, 0f, 0f);
					dialogueManager.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
					dialogueManager.push(new DialogueWait(45));
					dialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
					dialogueManager.push(new DialogueAnimMouth(MainScr.NPCPinObj));
					dialogueManager.push(new DialogueText(MainScr.GetString("pin_dia17"), MainScr.NPCPinObj, new Vector2(0f, 2.5f), true, true));
					dialogueManager.push(new DialogueAnimMouth(MainScr.NPCPinObj));
					dialogueManager.push(new DialogueText(MainScr.GetString("pin_dia18"), MainScr.NPCPinObj, new Vector2(0f, 2.5f), true, true));
					dialogueManager.init();
				}
			}
		}
	}

	protected void FixedUpdate()
	{
		base.FixedUpdate();
		if (GameData.current.MomoEvent[245] == 1)
		{
			// Disabling the component stops further FixedUpdate calls after flag 245 reaches 1.
			base.enabled = false;
		}
	}

	public GameObject OptionalGardenCutscene;
}
