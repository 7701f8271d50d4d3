/*
 * Copies MainScr.GlobalWind into this object's Cloth random acceleration every physics step.
 */
using UnityEngine;

public class ClothWind : MonoBehaviour {

	private Cloth cloth;

	void Start () {
		cloth = transform.GetComponent<Cloth>();
	}

	void FixedUpdate () {
		if(cloth != null){
			cloth.randomAcceleration = MainScr.GlobalWind;
		}
		
	}
}
