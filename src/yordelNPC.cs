/*
 * An NPC that sells a bellflower through dialogue, keeping its state in
 * GameData.current.MomoEvent. Entry 48 marks the item as handed over, and entry 81 is a count that
 * a purchase lowers by one. OnTalk reads both entries while building the dialogue, so the branch
 * contents are fixed when the talk starts, not when an answer is picked.
 */
using UnityEngine;
using Fungus;
public class yordelNPC : BaseNPC
{

	public Vector3 facingDirection = new Vector3(1,0,0);

	public GameObject model;

	public Sprite NotificationIcon;

	void Awake()
	{
		anim = GetComponent<Animator>();
		anim.Play("YordleIdle",-1,0);
	}

	void SetStandardFace()
	{
	}

	void SetAngle(float angle)
	{
		modelAngle = angle;
	}

	protected virtual void LateUpdate()
	{
		// As with the other facing-based models, the yaw and the x scale both follow
		// facingDirection.x.
		model.transform.rotation = Quaternion.Euler(transform.rotation.x,modelAngle*facingDirection.x,transform.rotation.z);
		model.transform.localScale = new Vector3(facingDirection.x,1,1);
	}

	private void RemoveMoney()
	{
		// Lowers entry 81 by one with no floor check; OnTalk queues this step only when the entry
		// is non-zero.
		GameData.current.MomoEvent[81] -= 1;
	}

	private void GiveBellflower()
	{
		// Setting entry 48 first makes every later talk take the short branch in OnTalk.
		GameData.current.MomoEvent[48] = 1;
		Inventory inv = GameData.inventory;
		ItemDB idb = GameData.itemDatabase;
		// Item 101 is added and the item HUD refreshed, so the item shows at once.
		inv.Add(idb.GetItem(101));
		MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();
		string itemInfo = MainScr.GetString("itemget_01");
		ItemNotifications.SetNotification(itemInfo,NotificationIcon);
	}

	public override void OnTalk()
	{
		// Once the item has been given, any running dialogue is ended before the single closing
		// line is queued.
		if(GameData.current.MomoEvent[48] == 1)
		{
			if(main.GetComponent<DialogueManager>().IsActive)
			{
				main.GetComponent<DialogueManager>().EndDialogue();
			}
			p3d.ClearVelocities(true);
			DialogueManager d = main.GetComponent<DialogueManager>();
			Vector3 offset = new Vector3(0,0,0);
			d.push(new DialogueFunction(PlayerWalkToTalk));
			d.push(new DialogueWait(45));
			d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
			d.push(new DialogueText(MainScr.GetString("yor_dia04"),transform.gameObject,new Vector2(0,2.5f),true,true));
			
			
		
			d.init();
		}
		else
		{
			p3d.ClearVelocities(true);
			DialogueManager d = main.GetComponent<DialogueManager>();
			Vector3 offset = new Vector3(0,0,0);
			d.push(new DialogueFunction(PlayerWalkToTalk));
			d.push(new DialogueWait(45));
			d.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
			d.push(new DialogueText(MainScr.GetString("yor_dia01"),transform.gameObject,new Vector2(0,2.5f),true,true));
			DialogueQuestion dq = new DialogueQuestion(MainScr.GetString("yor_dia02"),new string[]{MainScr.GetString("yor_dia03"),MainScr.GetString("yor_dia06")},transform.gameObject,new Vector2(0,3.5f),1,true,true);
			d.push(dq);
			// When entry 81 is zero, choice 0 shows the same line as choice 1, and nothing is
			// taken or given.
			if(GameData.current.MomoEvent[81] == 0)
			{
				dq.push(0,new DialogueText(MainScr.GetString("yor_dia08"),transform.gameObject,new Vector2(0,2.5f),true,true));
			}
			else
			{
				// RemoveMoney and GiveBellflower are queued as steps of choice 0, with the count
				// lowered before the item is given, so both run only if that choice's sequence
				// plays.
				dq.push(0,new DialogueFunction(RemoveMoney));
				dq.push(0,new DialogueText(MainScr.GetString("yor_dia04"),transform.gameObject,new Vector2(0,2.5f),true,true));
				dq.push(0,new DialogueText(MainScr.GetString("yor_dia05"),transform.gameObject,new Vector2(0,2.5f),true,true));
				dq.push(0,new DialogueFunction(GiveBellflower));
				dq.push(0,new DialogueWait(90));
				DialogueTextWait dtw = new DialogueTextWait(MainScr.GetString("yor_dia07"),transform.gameObject,new Vector2(0,1.5f),60,true,false);
				dtw.SetUnclamp(true);
				dq.push(0,dtw);
			}
			dq.push(1,new DialogueText(MainScr.GetString("yor_dia08"),transform.gameObject,new Vector2(0,2.5f),true,true));
			
		
			d.init();
		}
	}
}
