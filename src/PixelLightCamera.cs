/*
 * Adds a light overlay to the camera it sits on. A child camera copies this camera but renders
 * only the light layer, cleared to AmbientColor, into a screen-sized texture. Each frame every
 * listed PixelLight draws its quad into that layer. OnRenderImage then passes the main image
 * through a post material that reads that texture as _LightTex.
 */
using UnityEngine;

public class PixelLightCamera : MonoBehaviour
{
    public static bool active = false;
    public string LightLayer = "PixelLight";

    Camera cam;
    Camera lightCam;
    public static Color AmbientColor;

    RenderTexture renderTarget;
    Mesh quad;
    Material postMat;

    int layer;
    LayerMask layerMask;

    void Start()
    {
        AmbientColor = Color.white;

        cam = GetComponent<Camera>();
        postMat = new Material(Shader.Find("Hidden/PixelLightPost"));


        layer = LayerMask.NameToLayer(LightLayer);
        // NameToLayer returns -1 when no layer has that name.
        if (layer == -1)
        {
            Debug.LogError("No layer named " + LightLayer);
            enabled = false;
        }
        layerMask = LayerMask.GetMask(LightLayer);
        lightCam = new GameObject("PixelLightCamera").AddComponent<Camera>();
        lightCam.CopyFrom(cam);
        lightCam.transform.SetParent(cam.transform);
        lightCam.depth = 1;
        lightCam.cullingMask = layerMask;
        lightCam.renderingPath = RenderingPath.Forward;
        lightCam.clearFlags = CameraClearFlags.SolidColor;
        lightCam.allowHDR = false;
        lightCam.allowMSAA = false;

        quad = new Mesh();
        // Unit quad centred on the origin, so PixelLight scales it by twice the radius to cover
        // the light's diameter.
        quad.vertices = new Vector3[]{
            new Vector3(-0.5f, -0.5f, 0),
            new Vector3(-0.5f, 0.5f, 0),
            new Vector3(0.5f, -0.5f, 0),
            new Vector3(0.5f, 0.5f, 0)
        };
        quad.uv = new Vector2[]{
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 0),
            new Vector2(1, 1)
        };
        quad.triangles = new int[] { 0, 1, 2, 3, 2, 1 };
        quad.RecalculateBounds();
    }

    void Update()
    {
        // Recreates the target whenever it is missing or the screen size changes, destroying the
        // old one first.
        if (!renderTarget || renderTarget.width != Screen.width || renderTarget.height != Screen.height)
        {
            if (renderTarget)
            {
                Destroy(renderTarget);
            }
            renderTarget = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
            lightCam.targetTexture = renderTarget;
            postMat.SetTexture("_LightTex", renderTarget);
        }

        // Areas no light covers keep this colour in the light texture.
        lightCam.backgroundColor = AmbientColor;

        if (PixelLight.Lights != null)
        {
            for (int i = 0; i < PixelLight.Lights.Count; i++)
            {
                PixelLight.Lights[i].Render(quad, layer);
            }
        }
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, postMat);
    }
}
