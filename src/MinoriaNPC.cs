/*
 * Drives a sleeping NPC whose state comes from MomoEvent flags. While flag 82 is 1, FixedUpdate
 * counts up and, after about four seconds, queues a single timed sleep-talk line. OnTalk plays a
 * wake-up animation before speaking. Flag 77 marks the first full wake-up talk, after which one
 * short line repeats.
 */
using System;
using UnityEngine;

public class MinoriaNPC : BaseNPC
{
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (GameData.current.MomoEvent[82] == 1)
		{
			// Time.deltaTime inside FixedUpdate is the fixed step, so this adds 60 per second and
			// passes 240 just after four seconds with flag 82 at 1.
			this.sleepTalkStep += 60f * Time.deltaTime;
		}
		// sleepTalk makes the line fire once per component instance; the counter keeps growing but
		// is not tested again.
		if (this.sleepTalkStep > 240f && !this.sleepTalk)
		{
			DialogueManager component = this.main.GetComponent<DialogueManager>();
			component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			component.push(new DialogueTextWait(MainScr.GetString("min_dia107"), MainScr.NPCMinoriaObj, new Vector2(0f, 1f), 60f, true, false));
			component.init();
			this.sleepTalk = true;
		}
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		component.push(new DialogueFunction(new Action(this.PlayerWalkToTalk)));
		component.push(new DialogueWait(45));
		// Flag 82 values other than 0 and 1 give only the walk and the 45 wait.
		if (GameData.current.MomoEvent[82] == 0)
		{
			component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			component.push(new DialogueText(MainScr.GetString("min_dia101"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));
		}
		else if (GameData.current.MomoEvent[82] == 1)
		{
			// Skips the waits and the wake-up animation when the animator's base layer is already
			// in MinoriaWakeUp, as on a second talk.
			if (!base.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MinoriaWakeUp"))
			{
				component.push(new DialogueWait(80));
				component.push(new DialogueAnimPlay(base.GetComponent<Animator>(), "MinoriaWakeUp", -1, 0f));
				component.push(new DialogueWait(180));
			}
			component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			if (GameData.current.MomoEvent[77] == 0)
			{
				// Flag 77 is queued before the lines rather than after them.
				component.push(new DialogueSetFlag(77, 1));
				component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
				component.push(new DialogueText(MainScr.GetString("min_dia102"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueWait(20));
				// Places the emote one unit left of the NPC and three units above the player's
				// height.
				component.push(new DialogueCreateObject(this.EmoteRetisPrefab, new Vector3(base.transform.position.x - 1f, MainScr.PlayerObj.transform.position.y + 3f, 0f)));
				component.push(new DialogueWait(140));
				component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
				component.push(new DialogueText(MainScr.GetString("min_dia103"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
				component.push(new DialogueText(MainScr.GetString("min_dia104"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
				component.push(new DialogueText(MainScr.GetString("min_dia105"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));
				component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
				component.push(new DialogueText(MainScr.GetString("min_dia106"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));
			}
			else
			{
				component.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
				component.push(new DialogueText(MainScr.GetString("min_dia108"), MainScr.NPCMinoriaObj, new Vector2(0f, 2.5f), true, true));
			}
		}
		component.init();
	}

	private Vector3 EmoteOffset = new Vector3(0.5f, 2.5f, 0f);

	public float sleepTalkStep;

	public bool sleepTalk;

	public GameObject EmoteRetisPrefab;
}
