/*
 * At Start, if HotBreath is set, this spawns HotBreathPrefab and links the spawned object's
 * HotBreath component to the player's Platformer3D. The prefab must carry that component.
 */
using UnityEngine;

public class CharacterEffects : MonoBehaviour {


	public GameObject PoisonInstance;
	public GameObject CurseInstance;
	public GameObject SilenceInstance;
	public GameObject HotBreathPrefab;
	private GameObject HotBreathInst;

	public bool HotBreath = true;
	public bool Poison = true;
	public bool Curse = true;


	// Use this for initialization
	void Start () {

		if(HotBreath){
			HotBreathInst = (GameObject)Instantiate(HotBreathPrefab);
			HotBreathInst.GetComponent<HotBreath>().playerhost = MainScr.PlayerObj.GetComponent<Platformer3D>();
		}



	}



}
