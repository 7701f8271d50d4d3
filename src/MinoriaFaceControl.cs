/*
 * Maps named expressions to face indices on the FaceAnimation component of FaceInstance, looking
 * the component up again on every call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MinoriaFaceControl : MonoBehaviour
{
	public GameObject FaceInstance;

	public void SetStandardFace()
	{
		// The standard face comes from the component's own StandardFace value instead of a fixed
		// index.
		int i = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(i);
	}

	public void SetStartledFace1()
	{
		FaceInstance.GetComponent<FaceAnimation>().SetFace(19);
	}
	public void SetAngryFace()
	{
		FaceInstance.GetComponent<FaceAnimation>().SetFace(37);
	}
	public void SetDistressedFace()
	{
		FaceInstance.GetComponent<FaceAnimation>().SetFace(20);
	}
	public void SetSadFace()
	{
		FaceInstance.GetComponent<FaceAnimation>().SetFace(18);
	}
	public void SetSleepingFace()
	{
		FaceInstance.GetComponent<FaceAnimation>().SetFace(18);
	}
}
