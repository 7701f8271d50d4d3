using UnityEngine;

public class HarinaNPCProperties : BaseNPCProperties {
	private Animator anim;

	void Start () {
		_transform = transform;
		MainScr.NPCHarinaObj = this.transform.gameObject;
		initPos = this.transform.position;
		anim = GetComponent<Animator>();
		// Play Idle animation if flag 58 is 0
		if (GameData.current.MomoEvent [58] == 0) {
			anim.Play ("Idle", -1, 0f);
		}
		// Play Idle2 Animation otherwise
		else {
			anim.Play ("Idle2", -1, 0f);
		}
	}
}
