/*
 * Plays Annelitta's first-meeting conversation, guarded by MomoEvent flag 90, and a short repeat
 * of three lines on later talks. The first talk asks a three-way question and sets flag 90 as a
 * queued step. It then hands the player one physdefenseup item through GiveItem, followed by a
 * system-voiced item notice.
 */
using System;
using UnityEngine;
using Fungus;

public class AnnelittaNPC : BaseNPC
{
	private void GiveItem()
	{
		// Adds one physdefenseup item. It runs when its DialogueFunction step is reached near the
		// end of the first talk.
		Inventory inventory = GameData.inventory;
		ItemDB itemDatabase = GameData.itemDatabase;
		string k = "physdefenseup";
		inventory.Add(itemDatabase.GetItem(k), false, 1);
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 v = new Vector3(0f, 0f, 0f);
		component.push(new DialogueWait(30));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
		if (GameData.current.MomoEvent[90] == 0)
		{
			DialogueQuestion dialogueQuestion = new DialogueQuestion(MainScr.GetString("anne_dia01"), new string[]
			{
				MainScr.GetString("anne_dia01_1"),
				MainScr.GetString("anne_dia01_2"),
				MainScr.GetString("anne_dia01_3")
			}, -1);
			component.push(dialogueQuestion);
			dialogueQuestion.push(0, new DialogueText(MainScr.GetString("anne_dia01_1_1"), v));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("anne_dia01_2_1"), v));
			// Answer 1 gets two replies pushed to the same index, played in push order; answers 0
			// and 2 get one each.
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("anne_dia01_2_2"), v));
			dialogueQuestion.push(2, new DialogueText(MainScr.GetString("anne_dia01_3_1"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia02"), v));
			// Queued after anne_dia02, so the flag is written only when the dialogue reaches this
			// step.
			component.push(new DialogueSetFlag(90, 1));
			component.push(new DialogueText(MainScr.GetString("anne_dia06"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia07"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia08"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia09"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia10"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia11"), v));
			component.push(new DialogueFunction(new Action(this.GiveItem)));
			// Voice and speaker switch to the system for the item notice, then the voice changes
			// to Girl2 for the closing line.
			component.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
			component.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
			component.push(new DialogueText(MainScr.GetString("itemget_09"), v));
			component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl2)));
			component.push(new DialogueText(MainScr.GetString("anne_dia12"), v));
		}
		else
		{
			component.push(new DialogueText(MainScr.GetString("anne_dia16"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia17"), v));
			component.push(new DialogueText(MainScr.GetString("anne_dia18"), v));
		}
		component.init();
	}
}
