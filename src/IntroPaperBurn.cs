/*
 * Dissolves a paper mesh during a cutscene. Unless event 91 is 1, it starts one tween of step
 * toward 1 over lifeTime once sys_cutscene is 1, and it writes step to _DissolveAmt each tick.
 */
using UnityEngine;

public class IntroPaperBurn : MonoBehaviour {

	public float step;
	public int lifeTime = 860;
	bool isTweened;

	void Awake() {
		if (GameData.current.MomoEvent [91] == 1) {
    		Destroy(this.gameObject);
		}
	}

	void FixedUpdate () {
		if (MainScr.sys_cutscene == 1) {
			GetComponent<MeshRenderer> ().material.SetFloat ("_DissolveAmt", step);
			//if not tweened, tween
			if (!isTweened) {
				isTweened = true;	
				Vector3 testVec1 = transform.eulerAngles;
				new Tween ("easeInOutCubic", step, 1f, lifeTime, 0f, 0f, delegate(float v, float t){
						step = v;
					},delegate(){});
			}
		}
	}
}
