/*
 * Gives parameterless public methods that each switch FaceInstance's FaceAnimation to one face.
 * SetStandardFace reads that component's own StandardFace index; the others pass fixed indices.
 * SetDeadFace also zeroes blink_step and clears blink before it sets its face.
 */
using UnityEngine;

public class FranFaceControl : MonoBehaviour {

    public GameObject FaceInstance;

    public void SetStandardFace()
    {
        int StandardFace = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(StandardFace);
    }

    public void SetStartledFace2()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(13);
    }

    public void SetStartledFace1()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(12);
    }

    public void SetSadFace()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(17);
    }

    public void SetDesperateFace()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(24);
    }

    public void SetCoughFace()
    {
        FaceInstance.GetComponent<FaceAnimation>().SetFace(25);
    }

    public void SetDeadFace()
    {
        FaceAnimation face = FaceInstance.GetComponent<FaceAnimation>();
        // Clears the blink state first, so no blink in progress carries over onto this face.
        face.blink_step = 0;
        face.blink = false;
        face.SetFace(32);
    }
}
