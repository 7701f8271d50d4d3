/*
 * Blits each camera frame through the DepthLine shader material; Start creates that material and
 * turns on the camera depth texture the shader reads.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DepthLine : MonoBehaviour {

    Material material;
    Camera camera;

    [Header("Values")]

    [Range(0, 1)]
    public float LinePosition = 0.5f;

    [Range(0, 1)]
    public float LineScale = 0.25f;

    public Color LineColor = Color.red;

    void Start () {
        material = new Material(Shader.Find("ImageEffect/DepthLine"));
        camera = GetComponent<Camera>();
        camera.depthTextureMode = DepthTextureMode.Depth;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (!material)
        {
            return;
        }

        material.SetFloat("_Position", LinePosition);
        // The scale is divided by the clip range, e.g. near 0.3 and far 1000.3 turn 0.25 into
        // 0.00025.
        material.SetFloat("_Scale", LineScale / (camera.farClipPlane - camera.nearClipPlane));
        material.SetColor("_Color", LineColor);

        Graphics.Blit(src, dest, material);
    }
}
