/*
 * Offers a debug menu of seven choices, each running one method. NG increments flag 100 and NGZERO
 * clears it, PG and Ceremony set flags 99 and 102, and AllUpgrades sets four flags. ResetAch
 * resets Steam stats and achievements, and Credits starts the staff roll.
 */
using System;
using Steamworks;

public class NGCheatNPC : BaseNPC
{
	public void NG()
	{
		GameData.current.MomoEvent[100]++;
	}

	public void NGZERO()
	{
		GameData.current.MomoEvent[100] = 0;
	}

	public void PG()
	{
		GameData.current.MomoEvent[99] = 1;
	}

	public void Ceremony()
	{
		GameData.current.MomoEvent[102] = 1;
	}

	public void ResetAch()
	{
		SteamUserStats.ResetAllStats(true);
	}

	public void Credits()
	{
		StaffRoll.active = true;
	}

	public void AllUpgrades()
	{
		GameData.current.MomoEvent[242] = 1;
		GameData.current.MomoEvent[234] = 1;
		GameData.current.MomoEvent[235] = 1;
		GameData.current.MomoEvent[236] = 1;
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		UnityEngine.Vector3 localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
		// Labels are literal strings, not MainScr.GetString keys; each answer index below matches
		// its label's position.
		DialogueQuestion dialogueQuestion = new DialogueQuestion("Choose", new string[]
		{
			"Increase NG cycle",
			"NEW GAME+0",
			"Trigger Ceremony",
			"Reset Steam Achievements",
			"Activate post-game content",
			"Staff Roll",
			"All Upgrades"
		}, base.transform.gameObject, new UnityEngine.Vector2(0f, 1.5f), 1, true, true);
		component.push(dialogueQuestion);
		dialogueQuestion.push(0, new DialogueFunction(new Action(this.NG)));
		dialogueQuestion.push(1, new DialogueFunction(new Action(this.NGZERO)));
		dialogueQuestion.push(2, new DialogueFunction(new Action(this.Ceremony)));
		dialogueQuestion.push(3, new DialogueFunction(new Action(this.ResetAch)));
		// Answer 4, labelled post-game, runs PG, which sets flag 99 that MysteryGiftNPC.OnStart
		// also checks.
		dialogueQuestion.push(4, new DialogueFunction(new Action(this.PG)));
		dialogueQuestion.push(5, new DialogueFunction(new Action(this.Credits)));
		dialogueQuestion.push(6, new DialogueFunction(new Action(this.AllUpgrades)));
		component.init();
	}
}
