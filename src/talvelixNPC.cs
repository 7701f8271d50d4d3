/*
 * Animates an NPC that starts in FakeIdle and switches once to Alert when the player comes near.
 * Each frame it mirrors its model by facingDirection.x. Talking asks a two-answer question, gives
 * one reply per answer, then a shared closing line.
 */
using UnityEngine;

public class talvelixNPC : BaseNPC
{
	private void Awake()
	{
		this.anim = base.GetComponent<Animator>();
		this.anim.Play("FakeIdle", -1, 0f);
	}

	private void SetAngle(float angle)
	{
		this.modelAngle = angle;
	}

	protected virtual void FixedUpdate()
	{
		base.FixedUpdate();
		Vector3 a = base.transform.position - MainScr.PlayerObj.transform.position;
		a.y = 0f;
		// Horizontal distance only, since y is zeroed; 16 is 4 squared, so a player 3 units away
		// (9) triggers Alert and one 5 units away (25) does not.
		if (a.sqrMagnitude < 16f && !this.alert)
		{
			this.anim.Play("Alert", -1, 0f);
			this.alert = true;
		}
	}

	protected virtual void LateUpdate()
	{
		// A facingDirection.x of -1 negates the y angle and flips the model through a negative x
		// scale.
		this.model.transform.rotation = Quaternion.Euler(base.transform.rotation.x, this.modelAngle * this.facingDirection.x, base.transform.rotation.z);
		this.model.transform.localScale = new Vector3(this.facingDirection.x, 1f, 1f);
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 localPosition = new Vector3(0f, 0f, 0f);
		component.push(new DialogueWait(45));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
		DialogueQuestion dialogueQuestion = new DialogueQuestion(MainScr.GetString("dev_dia01"), new string[]
		{
			MainScr.GetString("sys_dia04"),
			MainScr.GetString("sys_dia05")
		}, base.transform.gameObject, 1, false, false);
		component.push(dialogueQuestion);
		dialogueQuestion.push(0, new DialogueText(MainScr.GetString("dev_dia02"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		dialogueQuestion.push(1, new DialogueText(MainScr.GetString("dev_dia03"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		// Pushed after the question, so it follows whichever answer was taken.
		component.push(new DialogueText(MainScr.GetString("dev_dia04"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.init();
	}

	public bool alert;

	public GameObject model;

	public Vector3 facingDirection = new Vector3(1f, 0f, 0f);
}
