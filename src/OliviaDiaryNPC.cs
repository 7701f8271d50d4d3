/*
 * Lets the player read a diary prop page by page through the shared DialogueManager. OnTalk builds
 * the whole conversation up front and starts it with init: a wait, the system voice, an opening
 * line, then five questions that all show the same prompt and the same two choices. Choice 0 of
 * each question holds its own run of diary pages, and choice 1 calls EndReading to close the
 * dialogue.
 */
using UnityEngine;
public class OliviaDiaryNPC : BaseNPC
{
	/// <summary>
	/// Runs from inside the dialogue as a DialogueFunction; the IsActive check makes a call with no
	/// dialogue running do nothing.
	/// </summary>
	public void EndReading()
	{
		if(main.GetComponent<DialogueManager>().IsActive)
		{main.GetComponent<DialogueManager>().EndDialogue();}
	}

	public override void OnTalk()
	{
		// Velocities are cleared before any dialogue item is queued.
		p3d.ClearVelocities(true);
		DialogueManager d = main.GetComponent<DialogueManager>();
		Vector3 offset = new Vector3(0,0,0);
		// Items play in the order they are pushed onto d, so the opening text follows this wait of
		// 30.
		d.push(new DialogueWait(30));
		d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		d.push(new DialogueText(MainScr.GetString("prop_dia01"),transform.gameObject,new Vector2(0,2.5f),true,true));
		// Each question is pushed onto d and then filled through push(branch, item), so branches
		// are added to a question object that d already holds. The pages run through keys
		// prop_dia05 to prop_dia20 in ascending order across the five questions.
		DialogueQuestion dq0 = new DialogueQuestion(MainScr.GetString("prop_dia02"),new string[]{MainScr.GetString("prop_dia03"),MainScr.GetString("prop_dia04")},-1);
		d.push(dq0);
		dq0.push(0,new DialogueText(MainScr.GetString("prop_dia05"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq0.push(1,new DialogueFunction(EndReading));
		DialogueQuestion dq1 = new DialogueQuestion(MainScr.GetString("prop_dia02"),new string[]{MainScr.GetString("prop_dia03"),MainScr.GetString("prop_dia04")},-1);
		d.push(dq1);
		dq1.push(0,new DialogueText(MainScr.GetString("prop_dia06"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq1.push(0,new DialogueText(MainScr.GetString("prop_dia07"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq1.push(0,new DialogueText(MainScr.GetString("prop_dia08"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq1.push(0,new DialogueText(MainScr.GetString("prop_dia09"),transform.gameObject,new Vector2(0,2.5f),true,true));
		// Branch 1 is the same exit on every question.
		dq1.push(1,new DialogueFunction(EndReading));
		DialogueQuestion dq2 = new DialogueQuestion(MainScr.GetString("prop_dia02"),new string[]{MainScr.GetString("prop_dia03"),MainScr.GetString("prop_dia04")},-1);
		d.push(dq2);
		dq2.push(0,new DialogueText(MainScr.GetString("prop_dia10"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq2.push(0,new DialogueText(MainScr.GetString("prop_dia11"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq2.push(1,new DialogueFunction(EndReading));
		DialogueQuestion dq3 = new DialogueQuestion(MainScr.GetString("prop_dia02"),new string[]{MainScr.GetString("prop_dia03"),MainScr.GetString("prop_dia04")},-1);
		d.push(dq3);
		dq3.push(0,new DialogueText(MainScr.GetString("prop_dia12"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq3.push(0,new DialogueText(MainScr.GetString("prop_dia13"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq3.push(1,new DialogueFunction(EndReading));
		DialogueQuestion dq4 = new DialogueQuestion(MainScr.GetString("prop_dia02"),new string[]{MainScr.GetString("prop_dia03"),MainScr.GetString("prop_dia04")},-1);
		d.push(dq4);
		dq4.push(0,new DialogueText(MainScr.GetString("prop_dia14"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq4.push(0,new DialogueText(MainScr.GetString("prop_dia15"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq4.push(0,new DialogueText(MainScr.GetString("prop_dia16"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq4.push(0,new DialogueText(MainScr.GetString("prop_dia17"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq4.push(0,new DialogueText(MainScr.GetString("prop_dia18"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq4.push(0,new DialogueText(MainScr.GetString("prop_dia19"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq4.push(0,new DialogueText(MainScr.GetString("prop_dia20"),transform.gameObject,new Vector2(0,2.5f),true,true));
		dq4.push(1,new DialogueFunction(EndReading));
		
	
		// Playback starts only after all five questions and their branches are queued.
		d.init();
	}
}
