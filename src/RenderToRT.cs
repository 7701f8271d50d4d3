/*
 * Renders the attached camera into a reduced-size texture, rebuilt when the screen size changes,
 * and gives it to a material as its main texture.
 */
using UnityEngine;

public class RenderToRT : MonoBehaviour
{
    public Material materialToApply;

    RenderTexture rt;
    Camera cam;

    public int downscale = 2;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilds when no texture exists yet or its size no longer matches, e.g. 1920x1080 with
        // downscale 2 gives 960x540.
        if(!rt || rt.width != Screen.width / downscale | rt.height != Screen.height / downscale)
        {
            // Destroys the old texture before it is replaced.
            if(rt)
                Destroy(rt);
            rt = new RenderTexture(Screen.width / downscale, Screen.height / downscale, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
            cam.targetTexture = rt;
            materialToApply.SetTexture("_MainTex", rt);
        }
    }
}
