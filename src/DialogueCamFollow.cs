/*
 * Points the 2D camera at a new follow target, turns panning off, then advances to the next
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueCamFollow : DialogueAction
{
	private GameObject targetObj;
	private float followSpeed;
	
	public DialogueCamFollow(GameObject target, float speed = 0f)
	{
		this.targetObj = target;
		this.followSpeed = speed;
	}
	
	public override void start()
	{
		CameraScript2D.CameraFollowTarget = this.targetObj;
		MainScr.CameraScript2D.ignorePanning = true;
		// A positive speed sets both the maximum follow speed and the follow timescale; -1 calls
		// UpdatePosition(false) instead; 0, the default, keeps the current settings.
		if(this.followSpeed > 0)
		{
			MainScr.CameraScript2D.maxCameraFollowSpeed = this.followSpeed;
			MainScr.CameraScript2D.cameraFollowTimescale = this.followSpeed;
		}
		else if(this.followSpeed == - 1)
		{
			MainScr.CameraScript2D.UpdatePosition(false);
		}
		this.manager.next(false, false);
	}
}
