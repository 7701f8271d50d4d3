/*
 * Plays a single question with two answers and the speaker fixed to character_02. Answer 0 has
 * three replies played in push order, and answer 1 has one. It reads no flags, so every talk
 * repeats it.
 */
using UnityEngine;

public class FranNPC1 : BaseNPC
{
	private void Awake()
	{
		// Fills this class's own private main field, which hides the inherited one, so OnTalk
		// needs Awake to have run first.
		this.main = MainScr.MainObj;
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 v = new Vector3(0f, 0f, 0f);
		component.push(new DialogueWait(30));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
		component.push(new DialogueSetSpeaker(MainScr.GetString("character_02")));
		DialogueQuestion dialogueQuestion = new DialogueQuestion(MainScr.GetString("fran_dia14"), new string[]
		{
			MainScr.GetString("fran_dia14_1"),
			MainScr.GetString("fran_dia14_2")
		}, -1);
		component.push(dialogueQuestion);
		dialogueQuestion.push(0, new DialogueText(MainScr.GetString("fran_dia14_1_1"), v));
		dialogueQuestion.push(0, new DialogueText(MainScr.GetString("fran_dia14_1_2"), v));
		dialogueQuestion.push(0, new DialogueText(MainScr.GetString("fran_dia14_1_3"), v));
		dialogueQuestion.push(1, new DialogueText(MainScr.GetString("fran_dia14_2_1"), v));
		component.init();
	}

	private GameObject main;
}
