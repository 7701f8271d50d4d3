/*
 * Snapshots the CharacterController settings at Start and recreates the controller from that
 * snapshot whenever it is missing. At the end of every physics step it records the controller's
 * center as oldPos.
 */
using UnityEngine;

public class CCFixBefore : MonoBehaviour {
	public Vector3 oldPos;
	private float stepOffset;
	private bool enableOverlapRecovery;
	private bool detectCollisions;
	private float slopeLimit;
	private float skinWidth;
	private Vector3 center;
	private float radius;
	private float height;

	void Start () {
		CharacterController cc = GetComponent<CharacterController>();
		stepOffset = cc.stepOffset;
		enableOverlapRecovery = cc.enableOverlapRecovery;
		detectCollisions = cc.detectCollisions;
		slopeLimit = cc.slopeLimit;
		skinWidth = cc.skinWidth;
		center = new Vector3(cc.center.x, cc.center.y, cc.center.z);
		radius = cc.radius;
		height = cc.height;
	}
	//This CC fix before tries to make sure that if the CC lags
	//to a new position that there's nothing in the way.
	void FixedUpdate () {
		CharacterController cc = gameObject.GetComponent<CharacterController>();
		// Settings come from Start's copy, so a removed controller returns with its original
		// shape.
		if(!cc){
			cc = gameObject.AddComponent<CharacterController>();
			cc.stepOffset = stepOffset;
			cc.enableOverlapRecovery = enableOverlapRecovery;
			cc.detectCollisions = detectCollisions;
			cc.slopeLimit = slopeLimit;
			cc.stepOffset = stepOffset;
			cc.skinWidth = skinWidth;
			cc.center = new Vector3(center.x, center.y, center.z);
			cc.radius = radius;
			cc.height = height;
		}
		// Transform position raised by the controller's center height, the same point CCFixAfter
		// measures.
		oldPos = transform.position + new Vector3(0, cc.center.y,0);
	}
}
