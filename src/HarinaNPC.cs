/*
 * Builds the shop conversation for the NPC object MainScr.NPCHarinaObj each time the player talks
 * to it. It stops the player, unlocks archive entry 4, then queues one-time remarks gated by
 * MomoEvent flags. It ends with a three-answer question: a shop, a closing line, or a chat that
 * advances through stages. Every step is pushed onto the shared DialogueManager, and init starts
 * the sequence. Branches read the flags as they stand when OnTalk runs, while queued
 * DialogueSetFlag steps change them later, and MomoEvent[80] carries chat progress from one talk
 * to the next.
 */
using System;
using UnityEngine;

public class HarinaNPC : BaseNPC
{
	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		// Called on every talk, before any flag is checked.
		GameData.current.UnlockArchive(4);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		component.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
		component.push(new DialogueWait(45));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
		// One-time line that needs flag 58 at 1 and flag 56 still 0; the queued
		// DialogueSetFlag(56, 1) keeps it from being queued on later talks.
		if (GameData.current.MomoEvent[58] == 1 && GameData.current.MomoEvent[56] == 0)
		{
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia33"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			component.push(new DialogueSetFlag(56, 1));
		}
		// Introductory run, queued only while flag 80 is 0; the flag is set to 1 before
		// shop_dia10, so that line is the last step of the run.
		if (GameData.current.MomoEvent[80] == 0)
		{
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia05"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia06"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia07"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia08"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia09"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			component.push(new DialogueSetFlag(80, 1));
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia10"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
		}
		// Flag 102 is the one NGCheatNPC.Ceremony sets to 1, and flag 295 limits this line to a
		// single talk.
		if (GameData.current.MomoEvent[102] == 1 && GameData.current.MomoEvent[295] == 0)
		{
			component.push(new DialogueAnimMouth(MainScr.NPCHarinaObj));
			component.push(new DialogueText(MainScr.GetString("shop_dia35"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			component.push(new DialogueSetFlag(295, 1));
		}
		// Answer 0 opens a shop, answer 1 runs the chat stage chosen below, and answer 2 plays
		// shop_dia03; the index passed to each push ties a step to its answer.
		DialogueQuestion dialogueQuestion = new DialogueQuestion(MainScr.GetString("shop_dia34"), new string[]
		{
			MainScr.GetString("prompt_07"),
			MainScr.GetString("prompt_01"),
			MainScr.GetString("prompt_08")
		}, 2, MainScr.NPCHarinaObj, 1, false, false);
		// Picks the shop for answer 0. With flag 100 at 0, flag 98 values 0 to 4 map to shop ids
		// 2, 3, 4, 6 and 7, so 98 = 3 gives shop 6. Any other value of 98 leaves answer 0 with no
		// step. With flag 100 nonzero, which NGCheatNPC.NG produces, shop 7 is used.
		if (GameData.current.MomoEvent[100] == 0)
		{
			if (GameData.current.MomoEvent[98] == 0)
			{
				dialogueQuestion.push(0, new DialogueShop(2, MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			}
			if (GameData.current.MomoEvent[98] == 1)
			{
				dialogueQuestion.push(0, new DialogueShop(3, MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			}
			if (GameData.current.MomoEvent[98] == 2)
			{
				dialogueQuestion.push(0, new DialogueShop(4, MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			}
			if (GameData.current.MomoEvent[98] == 3)
			{
				dialogueQuestion.push(0, new DialogueShop(6, MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			}
			if (GameData.current.MomoEvent[98] == 4)
			{
				dialogueQuestion.push(0, new DialogueShop(7, MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			}
		}
		else
		{
			dialogueQuestion.push(0, new DialogueShop(7, MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
		}
		dialogueQuestion.push(2, new DialogueAnimMouth(MainScr.NPCHarinaObj));
		dialogueQuestion.push(2, new DialogueText(MainScr.GetString("shop_dia03"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
		// Chat stage from flag 80, read when the sequence is built. Values 0 and 1 both give the
		// first chat, so a first talk whose intro sets 80 to 1 still lands here. Each stage queues
		// the DialogueSetFlag that moves 80 on to 2, 3 and then 4. A value above 4 leaves answer 1
		// with no steps.
		if (GameData.current.MomoEvent[80] <= 1)
		{
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia11"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia21"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia22"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			// Nested question placed inside answer 1; its answers 0 and 1 each get one reply line.
			DialogueQuestion dialogueQuestion2 = new DialogueQuestion(MainScr.GetString("shop_dia23"), new string[]
			{
				MainScr.GetString("shop_dia23_1"),
				MainScr.GetString("shop_dia23_2")
			}, 2, MainScr.NPCHarinaObj, 1, false, false);
			dialogueQuestion.push(1, dialogueQuestion2);
			dialogueQuestion2.push(0, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion2.push(0, new DialogueText(MainScr.GetString("shop_dia23_1_1"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion2.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion2.push(1, new DialogueText(MainScr.GetString("shop_dia23_2_1"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			// Queued after the nested question within answer 1, so stage 2 is recorded only when
			// the player picks this answer.
			dialogueQuestion.push(1, new DialogueSetFlag(80, 2));
		}
		else if (GameData.current.MomoEvent[80] == 2)
		{
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia12"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia13"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia14"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			// Second-stage nested question with three answers; answer 0 gets two reply lines,
			// answers 1 and 2 one each.
			DialogueQuestion dialogueQuestion3 = new DialogueQuestion(MainScr.GetString("shop_dia15"), new string[]
			{
				MainScr.GetString("shop_dia15_1"),
				MainScr.GetString("shop_dia15_2"),
				MainScr.GetString("shop_dia15_3")
			}, 2, MainScr.NPCHarinaObj, 1, false, false);
			dialogueQuestion.push(1, dialogueQuestion3);
			dialogueQuestion3.push(0, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion3.push(0, new DialogueText(MainScr.GetString("shop_dia15_1_1"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion3.push(0, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion3.push(0, new DialogueText(MainScr.GetString("shop_dia15_1_2"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion3.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion3.push(1, new DialogueText(MainScr.GetString("shop_dia15_2_1"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion3.push(2, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion3.push(2, new DialogueText(MainScr.GetString("shop_dia15_3_1"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueSetFlag(80, 3));
		}
		else if (GameData.current.MomoEvent[80] == 3)
		{
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia27"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia28"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			// Stage 4 is recorded between shop_dia28 and shop_dia29.
			dialogueQuestion.push(1, new DialogueSetFlag(80, 4));
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia29"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
		}
		else if (GameData.current.MomoEvent[80] == 4)
		{
			// Final stage sets no flag, so it repeats on every later talk; shop_dia31 is anchored
			// to MainScr.PlayerObj and has no mouth animation before it.
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia30"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia31"), MainScr.PlayerObj, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion.push(1, new DialogueAnimMouth(MainScr.NPCHarinaObj));
			dialogueQuestion.push(1, new DialogueText(MainScr.GetString("shop_dia32"), MainScr.NPCHarinaObj, new Vector2(0f, 2.5f), true, true));
		}
		// The question goes last, after all optional lines.
		component.push(dialogueQuestion);
		component.init();
	}
}
