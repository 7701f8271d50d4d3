/*
 * Camphor runs a proximity greeting from FixedUpdate and a flag-driven OnTalk. FixedUpdate pushes
 * two timed lines once, when the player comes within range while flag 179 is 0, and then sets
 * spawnedDia. OnTalk unlocks archive 11 and then chooses a branch: with flag 102 set it opens a
 * shop menu, otherwise flag 69 selects between two cutscene stages. In each stage, the cutscene
 * starts when flag 250 or 251 is 0, or a single line repeats when it is 1. Both cutscene methods
 * close any active dialogue before enabling components on the object named Camphor Cutscene.
 */
using System;
using UnityEngine;

public class CamphorNPC : BaseNPC
{
	private void ActivateCutscene()
	{
		if (this.main.GetComponent<DialogueManager>().IsActive)
		{
			this.main.GetComponent<DialogueManager>().EndDialogue(true, true);
		}
		// Looked up by name on every call, which overwrites Cutscene. Both cutscene methods enable
		// the BoxCollider on this same object along with their own cutscene component.
		this.Cutscene = GameObject.Find("Camphor Cutscene");
		this.Cutscene.transform.gameObject.GetComponent<CamphorCutscene>().enabled = true;
		this.Cutscene.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	private void ActivateCutscene2()
	{
		if (this.main.GetComponent<DialogueManager>().IsActive)
		{
			this.main.GetComponent<DialogueManager>().EndDialogue(true, true);
		}
		this.Cutscene = GameObject.Find("Camphor Cutscene");
		// Same object as ActivateCutscene, but this enables CamphorCutscene2 instead.
		this.Cutscene.transform.gameObject.GetComponent<CamphorCutscene2>().enabled = true;
		this.Cutscene.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		this.dist = base.transform.position - MainScr.PlayerObj.transform.position;
		// Height is dropped, so only horizontal distance counts.
		this.dist.y = 0f;
		// A sqrMagnitude below 49 means closer than 7 units: at 6 units, 36 triggers; at exactly 7
		// units, 49 does not. spawnedDia keeps the greeting from being pushed again on every
		// physics tick.
		if (GameData.current.MomoEvent[179] == 0 && !this.spawnedDia && this.dist.sqrMagnitude < 49f)
		{
			DialogueManager dialogueManager = this.main.GetComponent<DialogueManager>();
			dialogueManager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
			dialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			DialogueTextWait dialogueTextWait = new DialogueTextWait(MainScr.GetString("cam_dia00"), MainScr.NPCCamphorObj, new Vector2(0f, 1f), 60f, true, false);
			DialogueTextWait dialogueTextWait2 = new DialogueTextWait(MainScr.GetString("cam_dia01"), MainScr.NPCCamphorObj, new Vector2(0f, 1f), 60f, true, false);
			// SetUnclamp(true) is applied to both timed lines before they are pushed.
			dialogueTextWait.SetUnclamp(true);
			dialogueTextWait2.SetUnclamp(true);
			dialogueManager.push(dialogueTextWait);
			dialogueManager.push(dialogueTextWait2);
			dialogueManager.init();
			this.spawnedDia = true;
		}
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		// Runs on every talk before any flag check, including the paths that only start a
		// cutscene.
		GameData.current.UnlockArchive(11);
		// Flag 102 being set takes priority over the cutscene stages below.
		if (GameData.current.MomoEvent[102] == 1)
		{
			DialogueManager dialogueManager = this.main.GetComponent<DialogueManager>();
			Vector3 v = new Vector3(0f, 0f, 0f);
			dialogueManager.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
			dialogueManager.push(new DialogueWait(45));
			dialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			if (GameData.current.MomoEvent[60] == 0)
			{
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("cam_dia40"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("cam_dia41"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("cam_dia42"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
				// The first menu visit plays three extra lines and sets flag 60 when reached, so
				// later visits go straight to the question.
				dialogueManager.push(new DialogueSetFlag(60, 1));
			}
			DialogueQuestion dialogueQuestion = new DialogueQuestion(MainScr.GetString("cam_dia43"), new string[]
			{
				MainScr.GetString("prompt_07"),
				MainScr.GetString("prompt_01"),
				MainScr.GetString("prompt_08")
			}, base.transform.gameObject, 1, false, false);
			// Answer 0 opens shop 8, answer 1 plays cam_dia45, and answer 2 has no steps.
			dialogueQuestion.push(0, new DialogueShop(8, MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("cam_dia45"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
			dialogueManager.push(dialogueQuestion);
			dialogueManager.init();
		}
		else if (GameData.current.MomoEvent[69] == 0)
		{
			// Values of 250 other than 0 and 1 match neither branch, so the talk pushes no
			// dialogue.
			if (GameData.current.MomoEvent[250] == 0)
			{
				this.ActivateCutscene();
			}
			else if (GameData.current.MomoEvent[250] == 1)
			{
				DialogueManager dialogueManager = this.main.GetComponent<DialogueManager>();
				Vector3 v2 = new Vector3(0f, 0f, 0f);
				dialogueManager.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
				dialogueManager.push(new DialogueWait(45));
				dialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("cam_dia18"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
				dialogueManager.init();
			}
		}
		else
		{
			if (GameData.current.MomoEvent[251] == 0)
			{
				this.ActivateCutscene2();
				// Returns without building any dialogue.
				return;
			}
			if (GameData.current.MomoEvent[251] == 1)
			{
				DialogueManager dialogueManager = this.main.GetComponent<DialogueManager>();
				Vector3 v3 = new Vector3(0f, 0f, 0f);
				dialogueManager.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
				dialogueManager.push(new DialogueWait(45));
				dialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				dialogueManager.push(new DialogueAnimMouth(MainScr.NPCCamphorObj));
				dialogueManager.push(new DialogueText(MainScr.GetString("cam_dia38"), MainScr.NPCCamphorObj, new Vector2(0f, 2f), true, true));
				dialogueManager.init();
			}
		}
	}

	public AudioClip crying;

	public GameObject Cutscene;

	/// <summary>
	/// Set after the greeting is pushed; while it is true, FixedUpdate does not push the greeting
	/// again.
	/// </summary>
	public bool spawnedDia;

	/// <summary>
	/// Horizontal player-to-NPC offset, recomputed each FixedUpdate with y cleared.
	/// </summary>
	private Vector3 dist;
}
