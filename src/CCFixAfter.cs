/*
 * Keeps a CharacterController from ending a physics step inside level geometry. Start copies the
 * controller's settings, and each FixedUpdate recreates the controller from that copy if it is
 * missing. FixedUpdate then casts a ray from the previous step's center to the current one. A
 * blocking hit moves the object back and destroys the controller, so the next step rebuilds it
 * with the same settings.
 */
using UnityEngine;

public class CCFixAfter : MonoBehaviour {
	/// <summary>
	/// Sentinel start value, so no cast is made until the first FixedUpdate has stored a real
	/// center.
	/// </summary>
	private Vector3 oldPos = new Vector3(-9999,9999,-9999);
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
	//This CC fix after tries to make sure that if the CC lags
	//to a new position that there's nothing in the way.
	void FixedUpdate () {
		CharacterController cc = GetComponent<CharacterController>();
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
		// Runs only when no coordinate still holds its sentinel value. Example: oldPos (0,1,0) and
		// transform at (3,0,0) with center.y 1 give curPos (3,1,0), so the cast runs 3 units along
		// +x on layer mask 1.
		if(oldPos.x != -9999 && oldPos.y != 9999 && oldPos.z != -9999){
			Vector3 curPos = transform.position + new Vector3(0, cc.center.y,0);
			Vector3 dis = curPos - oldPos;
			RaycastHit[] raycastHits = Physics.RaycastAll(oldPos, dis, dis.magnitude, 1);
			foreach(RaycastHit raycastHit in raycastHits){
				Transform newTr = raycastHit.collider.transform;
				GameObject newG = newTr.gameObject;
				//Other characters, elevators and moving platforms don't count as obstacles.
				if(newG.GetComponent<CharacterController>() != null
					|| newG.GetComponent<Elevator>() != null
				    || newG.GetComponent<MovingPlatform>() != null){
					continue;
				}
				if(newTr != this.transform){
					Debug.LogError("Object "+gameObject.name+" failed a CC check: "+raycastHit.collider.transform.gameObject.name+". Recreating its CC!");
					this.transform.position = oldPos - new Vector3(0,cc.center.y,0);
					Destroy(cc);
					break;
				}
			}
		}
		// This is also stored after a rollback, so the next cast starts from the restored point.
		oldPos = transform.position + new Vector3(0, cc.center.y,0);
	}
	/// <summary>
	/// Restarts the tracked point at the current position, so the next cast does not span a
	/// deliberate move.
	/// </summary>
	public void ResetPosition(){
		CharacterController cc = GetComponent<CharacterController>();
		oldPos = transform.position + new Vector3(0, cc.center.y,0);
	}
}
