/*
 * Each frame, sends MasterWindPower to the renderer material's "_WindPower" when Vegetation is
 * set. When Cloth is set, it applies MasterAcc as both the external and random acceleration of
 * every Cloth found on MyClothObj. MomoWindZone sets these master values on trigger enter and
 * exit.
 */
using UnityEngine;


public class MomoWindZoneObj : MonoBehaviour {
    public bool Cloth;
    public bool Vegetation;
    public UnityEngine.GameObject[] MyClothObj;
    public Vector3 MasterAcc;
    public float MasterWindPower = 1;
    
    
    void Update () {
        
        if (Vegetation){
            // Renderer.material gives this renderer its own material copy, so other objects
            // sharing the material are not changed.
            GetComponent<Renderer>().material.SetFloat("_WindPower", MasterWindPower);
        }
        
        if (Cloth){
            for (int i = 0; i < MyClothObj.Length; i++){
                // Entries without a Cloth component are skipped.
                if (MyClothObj[i].GetComponent<UnityEngine.Cloth>()){
                    MyClothObj[i].GetComponent<UnityEngine.Cloth>().externalAcceleration = MasterAcc;
                    MyClothObj[i].GetComponent<UnityEngine.Cloth>().randomAcceleration = MasterAcc;
                }
            }
        }
	}
}
