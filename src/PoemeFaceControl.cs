/*
 * Switches the face shown by the FaceAnimation component on FaceInstance, either back to its
 * StandardFace value or to one of three fixed face indices.
 */
using UnityEngine;
public class PoemeFaceControl : MonoBehaviour
{
    public GameObject FaceInstance;

    public void SetStandardFace()
    {
        int DefFace = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(DefFace);
    }
    public void SetDefeatedFace()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(38);
    }
    public void SetGrinFace()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(39);
    }
    public void SetSadFace()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(36);
    }
}
