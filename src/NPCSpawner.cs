/*
 * A spawner that waits until a MomoEvent flag in GameData.current becomes 1. It then moves one of
 * MainScr's shared NPC objects to its own position, restarts that NPC's animation, sets its
 * facing, enables its behaviour script and destroys itself. If DespawnBasedOnEvent is set and that
 * flag is already 1 at Start, the spawner removes itself before it can spawn anything.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NPCSpawner : MonoBehaviour {
    public string NPCToSpawn;
    public string NPCAnimation;
    public bool Spawned = false;
    public int NPCFacing = 1;
    public bool SpawnBasedOnEvent = false;
    public int SpawnEvent = 0;
    public bool DespawnBasedOnEvent = false;
    public int DespawnEvent = 0;
    
	// Use this for initialization
	void Start () {
        if (DespawnBasedOnEvent) {
            // This is checked only once, in Start, so a flag set later does not remove the
            // spawner.
            if (GameData.current.MomoEvent [DespawnEvent] == 1) {
                Destroy (gameObject);
            }
        }
	}
	
	void FixedUpdate () {
        if (!Spawned) {
            if (SpawnBasedOnEvent) {
                if (GameData.current.MomoEvent [SpawnEvent] == 1) {
                    // Spawn the object
                    if (NPCToSpawn == "pin") {
                        MainScr.NPCPinObj.gameObject.SetActive (true);
                        MainScr.NPCPinObj.transform.position = transform.position;
                        // Layer -1 with normalized time 0 restarts NPCAnimation from its first
                        // frame.
                        MainScr.NPCPinObj.GetComponent<Animator> ().Play (NPCAnimation, -1, 0f);
                        // NPCFacing becomes the x of facingDirection, so the default 1 gives (1,
                        // 0, 0).
                        MainScr.NPCPinObj.GetComponent<BaseNPCProperties> ().facingDirection = new Vector3 (NPCFacing, 0f, 0f);
                        MainScr.NPCPinObj.GetComponent<PinNPC> ().enabled = true;
                    } if (NPCToSpawn == "camphor") {
                        MainScr.NPCCamphorObj.gameObject.SetActive (true);
                        MainScr.NPCCamphorObj.transform.position = transform.position;
                        MainScr.NPCCamphorObj.GetComponent<Animator> ().Play (NPCAnimation, -1, 0f);
                        MainScr.NPCCamphorObj.GetComponent<BaseNPCProperties> ().facingDirection = new Vector3 (NPCFacing, 0f, 0f);
                        MainScr.NPCCamphorObj.GetComponent<CamphorNPC> ().enabled = true;
                    } if (NPCToSpawn == "minoria") {
                        MainScr.NPCMinoriaObj.gameObject.SetActive (true);
                        MainScr.NPCMinoriaObj.transform.position = transform.position;
                        MainScr.NPCMinoriaObj.GetComponent<Animator> ().Play (NPCAnimation, -1, 0f);
                        MainScr.NPCMinoriaObj.GetComponent<BaseNPCProperties> ().facingDirection = new Vector3 (NPCFacing, 0f, 0f);
                        MainScr.NPCMinoriaObj.GetComponent<MinoriaNPC> ().enabled = true;
                    }
                    Spawned = true;
                    // Destroy takes effect at the end of the frame, and Spawned blocks any further
                    // FixedUpdate calls before then.
                    Destroy (gameObject);
                }
            }
        }
	}
}
