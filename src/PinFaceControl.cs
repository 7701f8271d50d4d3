/*
 * Sets the face on FaceInstance's FaceAnimation, either to that component's own StandardFace value
 * or to the fixed index 28.
 */
using UnityEngine;

public class PinFaceControl : MonoBehaviour
{
    public GameObject FaceInstance;

    public void SetStandardFace()
    {
        int standardEmote = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(standardEmote);
    }

    public void SetDeadFace()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(28);
    }
}
