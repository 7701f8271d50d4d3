/*
 * Plays one Boy1 line after walking the player up, and mirrors its model every LateUpdate based on
 * facingDirection.x. Awake starts the idle animation from its beginning.
 */
using UnityEngine;

public class belvavioNPC : BaseNPC
{
	private void Awake()
	{
		this.anim = base.GetComponent<Animator>();
		this.anim.Play("Bakman Idle (1)", -1, 0f);
	}

	private void SetStandardFace()
	{
	}

	private void SetAngle(float angle)
	{
		// Only stored here; LateUpdate reads it every frame.
		this.modelAngle = angle;
	}

	protected virtual void LateUpdate()
	{
		// The yaw is modelAngle times facingDirection.x. With modelAngle 30 and a facing x of -1,
		// the yaw is -30, and the next line sets scale x to -1, mirroring the model.
		this.model.transform.rotation = Quaternion.Euler(base.transform.rotation.x, this.modelAngle * this.facingDirection.x, base.transform.rotation.z);
		this.model.transform.localScale = new Vector3(this.facingDirection.x, 1f, 1f);
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		DialogueManager component = this.main.GetComponent<DialogueManager>();
		Vector3 zero = new Vector3(0f, 0f, 0f);
		component.push(new DialogueFunction(new System.Action(this.PlayerWalkToTalk)));
		component.push(new DialogueWait(45));
		component.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
		component.push(new DialogueText(MainScr.GetString("dev_dia06"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
		component.init();
	}

	/// <summary>
	/// Only x is read; the default of 1 keeps the unmirrored angle and scale.
	/// </summary>
	public UnityEngine.Vector3 facingDirection = new UnityEngine.Vector3(1f, 0f, 0f);

	private bool alert;

	public GameObject model;
}
