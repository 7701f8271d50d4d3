using UnityEngine;

/// <summary>
/// Camera image effect that draws the frame through mat when active.
/// </summary>
public class ForestFog : MonoBehaviour
{
    public Material mat;
    public bool active;

    void OnRenderImage(RenderTexture sourceImage, RenderTexture destinationImage)
    {
        // When inactive nothing is written to destinationImage, so this depends on Unity's
        // handling of an unwritten target.
        if (active)
        {
            Graphics.Blit(sourceImage, destinationImage, mat);
        }
    }
}
