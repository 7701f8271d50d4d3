/*
 * A trigger volume that writes its Wind and WindPower into any MomoWindZoneObj entering it, and
 * zeros both when it leaves. Exiting sets the power to 0, not back to the receiver's default of 1.
 * With overlapping zones, the latest entry wins and any exit clears.
 */
using UnityEngine;

public class MomoWindZone : MonoBehaviour {
    public Vector3 Wind;
    public float WindPower = 5;//Multiplies vegetation wind strength
    
    
    void OnTriggerEnter (Collider other) {
        if (other.GetComponent<MomoWindZoneObj>()) {
            print("Entered the Wind Zone");
            other.GetComponent<MomoWindZoneObj>().MasterAcc = Wind;
            other.GetComponent<MomoWindZoneObj>().MasterWindPower = WindPower;
        }
    }

    void OnTriggerExit (Collider other){
        if (other.GetComponent<MomoWindZoneObj>()){
            print("Leaving the Wind Zone. External Acceleration 0.");
            other.GetComponent<MomoWindZoneObj>().MasterAcc = new Vector3(0, 0, 0);    
            other.GetComponent<MomoWindZoneObj>().MasterWindPower = 0;
        }
    }
}
