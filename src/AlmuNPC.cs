/*
 * Builds Almu's conversation by pushing steps onto the main object's DialogueManager and then
 * calling init, with the branch chosen from MomoEvent flags 171, 172 and 173. Flag 172 marks that
 * the introduction has been heard, and flag 173 marks that the bead exchange is done. Once 173 is
 * set, the NPC only offers a shop menu. RemoveBead and AddArchive do not run when OnTalk is
 * called; they are pushed as DialogueFunction steps, so their effects happen at the point in the
 * sequence where they sit.
 */
using System;
using UnityEngine;

public class AlmuNPC : BaseNPC
{
	private void SetAngle()
	{
	}

	/// <summary>
	/// Awards achievement ACH2 and removes the almuitem item definition from the inventory. It is
	/// pushed right after flag 173 is set, as part of the bead exchange.
	/// </summary>
	private void RemoveBead()
	{
		MainScr.achievementManager.SetAchievement("ACH2");
		GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("almuitem"));
	}

	private void AddArchive()
	{
		GameData.current.UnlockArchive(8);
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 zero = new Vector3(0f, 0f, 0f);
		component.push(new DialogueWait(30));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
		// Flag 173 unset means the bead exchange has not happened. The first visit plays the
		// intro, and if 171 is already 1 the exchange follows in the same talk.
		if (GameData.current.MomoEvent[173] == 0)
		{
			if (GameData.current.MomoEvent[172] == 0)
			{
				component.push(new DialogueFunction(new Action(this.AddArchive)));
				component.push(new DialogueText(MainScr.GetString("almu_dia01"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia02"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia03"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia04"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia05"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia06"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia07"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				DialogueQuestion dialogueQuestion = new DialogueQuestion(MainScr.GetString("almu_dia08"), new string[]
				{
					MainScr.GetString("almu_dia08_1"),
					MainScr.GetString("almu_dia08_2")
				}, base.transform.gameObject, new Vector2(0f, 1.5f), 1, true, true);
				component.push(dialogueQuestion);
				// Each answer index gets one reply, and after either reply the sequence continues
				// with almu_dia09 below.
				dialogueQuestion.push(0, new DialogueText(MainScr.GetString("almu_dia08_1_1"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				dialogueQuestion.push(1, new DialogueText(MainScr.GetString("almu_dia08_2_1"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia09"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia10"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				// Pushed as a step rather than written to GameData here, so 172 is set only when
				// the sequence reaches this point, after the intro lines.
				component.push(new DialogueSetFlag(172, 1));
			}
			else
			{
				component.push(new DialogueText(MainScr.GetString("almu_dia09"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia10"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
			}
			// Example: with 172 at 1 and 171 at 0, the talk plays only almu_dia09 and almu_dia10,
			// and 173 stays 0, so the next talk takes this same path.
			if (GameData.current.MomoEvent[171] == 1)
			{
				component.push(new DialogueText(MainScr.GetString("almu_dia11"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia12"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueText(MainScr.GetString("almu_dia13"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueSetFlag(173, 1));
				component.push(new DialogueFunction(new Action(this.RemoveBead)));
				component.push(new DialogueText(MainScr.GetString("almu_dia14"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
				// Shop 5 opens at the end of the exchange; it is the same shop the later menu
				// offers.
				component.push(new DialogueShop(5, base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
			}
		}
		else
		{
			DialogueQuestion dialogueQuestion2 = new DialogueQuestion(MainScr.GetString("almu_dia14"), new string[]
			{
				MainScr.GetString("prompt_07"),
				MainScr.GetString("prompt_01"),
				MainScr.GetString("prompt_08")
			}, base.transform.gameObject, new Vector2(0f, 1.5f), 1, true, true);
			// Only answers 0 and 1 get steps; nothing is pushed for index 2, the third prompt.
			dialogueQuestion2.push(0, new DialogueShop(5, base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
			dialogueQuestion2.push(1, new DialogueText(MainScr.GetString("almu_dia16"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
			component.push(dialogueQuestion2);
		}
		component.init();
	}
}
