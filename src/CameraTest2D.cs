using UnityEngine;

public class CameraTest2D : MonoBehaviour {

	// Update is called once per frame
	void FixedUpdate () {
		//This just ensures that the camera1 that the cinemachine brain is dragging around has the
		//same rotation as the chief's camera. They'll need the same rotation so that the projection
		//matrices are the same at all times.
		MainScr.CamMotherObj.transform.forward = transform.forward;
		// The rotation is copied after forward so both cameras end with the same roll as well.
		MainScr.CamMotherObj.transform.rotation = transform.rotation;
		MainScr.MainCameraObj.transform.forward = transform.forward;
		MainScr.MainCameraObj.transform.rotation = transform.rotation;
		// The camera rig's target is set again on every physics step.
		MainScr.CamMotherObj.GetComponent<CameraScript>().setTarget(transform.gameObject, true);
	}
}
