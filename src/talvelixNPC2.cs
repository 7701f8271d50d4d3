/*
 * An NPC that plays an idle pose, switches once to an alert animation when the player comes near,
 * and keeps its model turned and mirrored by facingDirection. On talk it queues a fixed series of
 * lines written inline instead of fetched through MainScr.GetString.
 */
using UnityEngine;
public class talvelixNPC2 : BaseNPC
{
	public bool alert;

	public Vector3 facingDirection = new Vector3(1,0,0);

	public GameObject model;

	void Awake()
	{
		anim = GetComponent<Animator>();
		// Awake assigns anim itself and starts FakeIdle from its first frame.
		anim.Play("FakeIdle",-1,0);
	}

	void SetAngle(float angle)
	{
		modelAngle = angle;
	}

	protected virtual void FixedUpdate()
	{
		base.FixedUpdate();
		Vector3 dist = this.transform.position - MainScr.PlayerObj.transform.position;
		// With y zeroed, only x and z count. A squared length below 16 means within 4 units and
		// triggers Alert; alert then stays true, so Alert never replays.
		dist.y = 0;
		if(dist.sqrMagnitude < 16 && !alert)
		{
			anim.Play("Alert",-1,0);
			alert = true;
		}
	}

	protected virtual void LateUpdate()
	{
		// The yaw is modelAngle signed by facingDirection.x, and the x scale flips with it, so a
		// facing of -1 both turns and mirrors the model.
		model.transform.rotation = Quaternion.Euler(transform.rotation.x,modelAngle*facingDirection.x,transform.rotation.z);
		model.transform.localScale = new Vector3(facingDirection.x,1,1);
	}

	public override void OnTalk()
	{
		p3d.ClearVelocities(true);
		DialogueManager d = main.GetComponent<DialogueManager>();
		Vector3 offset = new Vector3(0,0,0);
		// The lines play in push order after a wait of 45, each anchored 2.5 units above this
		// object.
		d.push(new DialogueWait(45));
		d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
		d.push(new DialogueText("Hey there. |It's talvelix.",transform.gameObject,new Vector2(0,2.5f),true,true));
		d.push(new DialogueText("The last time I released a game, |with Momodora RUtM,#|people found the debug/test rooms quite quickly.#|I remember it took less than a week.#|Maybe I'm misremembering.",transform.gameObject,new Vector2(0,2.5f),true,true));
		d.push(new DialogueText("Anyway, |I wonder how long it will take for#someone to find this.",transform.gameObject,new Vector2(0,2.5f),true,true));
		d.push(new DialogueText("Please let me know. |#It's exciting to see somebody reach a forbidden#part of the game.",transform.gameObject,new Vector2(0,2.5f),true,true));
		d.push(new DialogueText("As you might be able to guess, |this is a room for testing.#|Here I tested certain elements like the abilities and enemies.",transform.gameObject,new Vector2(0,2.5f),true,true));
		d.push(new DialogueText("This was a very difficult project to finish,#|so I ended up using this room (and some others) a lot...",transform.gameObject,new Vector2(0,2.5f),true,true));
		d.push(new DialogueText("I'm not sure how well you can navigate this place#without debug commands.#|Oh well,| enjoy yourself.",transform.gameObject,new Vector2(0,2.5f),true,true));
		
		
	
		d.init();
	}
}
