using UnityEngine;

public class BaseNPCProperties : MonoBehaviour {
    public bool LockedPos = false;
    public GameObject model;
    public float modelAngle = 0;
    public GameObject FaceInstance;
    public Vector3 initPos; //use when resetting NPC OoB
    public Vector2 velocity; //used by some 2D objects
    public GameObject main; //used by a few
    public Platformer3D p3d;
    public Transform _transform;

    //Shader debug variables
    public Vector3 debugLightDir;
    public bool debugLight = false;
    public Vector3 currentLightDir;

    //Hot breath variables
    public bool HotBreath = false;
    public GameObject HotBreathPrefab;
    private GameObject HotBreathInst;

    public Vector3 facingDirection = new Vector3(1, 0, 0);
    protected virtual void Start() {
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        _transform = this.transform;
    }

    //for player state init
    private void SetAngle(float angle) {
        modelAngle = angle;
    }

    protected virtual void FixedUpdate() {
        if (!LockedPos)
            _transform.position = new Vector3(_transform.position.x + velocity.x, _transform.position.y + velocity.y, _transform.position.z);
        currentLightDir = Shader.GetGlobalVector("_CharLightVector");
        // While debugLight is on, the shared light vector is overridden for every character that
        // uses it; currentLightDir keeps the value read just before.
        if (debugLight)
            Shader.SetGlobalVector("_CharLightVector", debugLightDir);
        if (HotBreath) {	//Instantiate HotBreath when BNP is first instantiated
            // Only one hot breath instance is made per NPC; it is made again only if the old one
            // is destroyed.
            if (HotBreathInst == null) {
                HotBreathInst = (GameObject)Instantiate(HotBreathPrefab);
                HotBreathInst.GetComponent<HotBreath>().NPChost = this.GetComponent<BaseNPCProperties>();
                HotBreathInst.transform.gameObject.name = "NPC Hot Breath: " + HotBreathInst.GetComponent<HotBreath>().NPChost.transform.gameObject.name;
            }
        }
    }

    protected virtual void LateUpdate() {
        // The model turns by modelAngle mirrored by the facing sign and flips its X scale to
        // match.
        model.transform.rotation = Quaternion.Euler(_transform.rotation.x, modelAngle * facingDirection.x, _transform.rotation.z);
        model.transform.localScale = new Vector3(facingDirection.x, 1.0f, 1.0f);
    }

    //generally called if the NPC has gone out of bounds
    public void ResetToOOB() {   //resets 90% of the properties of an npc, but only if the npc has done something weird that keeps them outside of the bounds
        //For minoria NPCs - fix Z zzz status
        MinoriaNPC m = GetComponent<MinoriaNPC>();
        if (m) {
            MinoriaNPCProperties mp = GetComponent<MinoriaNPCProperties>();
            if (mp.ZZZinstance != null)
                Destroy(mp.ZZZinstance.gameObject);
            m.sleepTalk = false;
            m.sleepTalkStep = 0;
        }
        //For camphor NPCs - fix love status
        CamphorNPC c = GetComponent<CamphorNPC>();
        if (c) {
            c.spawnedDia = false;
			CamphorNPCProperties cp = GetComponent<CamphorNPCProperties>();
			if (cp.HeartFX != null)
				cp.HeartFX.Stop();
			if (cp.ExclamationInstance != null)
				Destroy(cp.ExclamationInstance.gameObject);
			cp.reactedToBone = false;
        }
        ResetLight();
        BaseNPC b = GetComponent<BaseNPC>();
        // BaseNPC is disabled before the object is deactivated, so range checks and talking stay
        // off until it is re-enabled.
        if (b)
            b.enabled = false;
        // The NPC returns to initPos facing right with no velocity, and is then hidden.
        _transform.position = initPos;
        facingDirection = new Vector3(1, 0, 0);
        velocity = new Vector2(0, 0);
        _transform.gameObject.SetActive(false);

    }

	public void ResetLight()
	{
		MainScr.ResetLight();
	}

    public void ResetCutsceneProperties() {
        facingDirection = new Vector3(1, 0, 0);
        velocity = new Vector2(0, 0);
    }
	
}
