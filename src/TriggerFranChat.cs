/*
 * One-shot trigger: on player contact it marks MomoEvent[flag] done, stores ChatID and ChatSprite
 * in flags 9 and 10, and raises FranChatNotification. Awake removes it early when a required
 * precondition flag is 0 or its own flag is already 1.
 */
using UnityEngine;

public class TriggerFranChat : MonoBehaviour 
{
	public bool enabled;
	public int ChatID;
	public int ChatSprite;
	public bool UsePreConditionFlag;
	public int preConditionFlag;

	public int flag;
	public string description;

	private BoxCollider bc;

	void Awake ()
	{
		bc = GetComponent<BoxCollider> ();
		enabled = true;
		if (gameObject.layer != 2)
		{
			// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through this
			// trigger.
			gameObject.layer = 2;
		}
		if (UsePreConditionFlag == true && GameData.current.MomoEvent[preConditionFlag] == 0) 
		{
			enabled = false;
			Destroy (gameObject);
		}
		if (GameData.current.MomoEvent[flag] == 1)
		{
			enabled = false;
			Destroy (gameObject);
		}
	}

	void OnTriggerStay(Collider other) 
	{
		PlayerScr player = other.GetComponent<PlayerScr>();
		if (enabled && player != null && GameData.current.MomoEvent[flag] == 0) 
		{
			GameData.SetFlag (flag, 1);
			GameData.SetFlag (9, ChatID);
			GameData.SetFlag (10, ChatSprite);
			FranChatNotification.active = true;
			bc.enabled = false;

			Destroy (gameObject);
		}
	}
}
