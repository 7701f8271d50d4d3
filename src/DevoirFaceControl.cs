/*
 * Forwards face changes to the FaceAnimation on FaceInstance, either its own StandardFace index or
 * the fixed indices 22 and 23. SetFace2 also resets the eyes, stops mouth animation and blinking,
 * and sets step to 240.
 */
using UnityEngine;

public class DevoirFaceControl : MonoBehaviour {
  public GameObject FaceInstance;

  public void SetStandardFace() {
    int eltemple = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
    FaceInstance.GetComponent<FaceAnimation>().SetFace(eltemple);
  }

  public void SetFace2() {
    FaceAnimation FaceScript = FaceInstance.GetComponent<FaceAnimation>();
    FaceScript.ResetEyes();
    FaceScript.MouthAnim = false;
    FaceScript.SetFace(22);
    FaceScript.step = 48f * 5f;
    FaceScript.blink_step = 0f;
    FaceScript.blink = false;
  }

  public void SetFace3() {
    FaceInstance.GetComponent<FaceAnimation>().SetFace(23);
  }
}
