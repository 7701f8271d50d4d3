/*
 * Sets the camera's static follow target, disables panning and advances, taking the maximum follow
 * speed and the follow timescale as separate values.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueCamFollowExt : DialogueAction
{
	private GameObject targetObj;
	private float maxCameraFollowSpeed;
	private float cameraFollowTimescale;
	
	public DialogueCamFollowExt(GameObject target, float followSpeed, float FollowtimeScale)
	{
		this.targetObj = target;
		this.maxCameraFollowSpeed = followSpeed;
		this.cameraFollowTimescale = FollowtimeScale;
	}
	
	public override void start()
	{
		CameraScript2D.CameraFollowTarget = this.targetObj;
		MainScr.CameraScript2D.ignorePanning = true;
		// The timescale is applied only when the max speed is positive; a max speed of -1 calls
		// UpdatePosition(false) and ignores the timescale, and 0 changes neither.
		if(this.maxCameraFollowSpeed > 0)
		{
			MainScr.CameraScript2D.maxCameraFollowSpeed = this.maxCameraFollowSpeed;
			MainScr.CameraScript2D.cameraFollowTimescale = this.cameraFollowTimescale;
		}
		else if(this.maxCameraFollowSpeed == - 1)
		{
			MainScr.CameraScript2D.UpdatePosition(false);
		}
		this.manager.next(false, false);
	}
}
