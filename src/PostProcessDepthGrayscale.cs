/*
 * Sends every camera image through mat with the camera's depth texture turned on; pressing E
 * passes the current time and a ring-pass switch to the material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessDepthGrayscale : MonoBehaviour
{
	public Material mat;
	void Start()
	{
		GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.E))
		{
			mat.SetFloat("_StartingTime", Time.time);
			mat.SetFloat("_RunRingPass", 1.0f);
		}
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (mat != null)
		{
			Graphics.Blit(source, destination, mat);
		}
	}
}
