using UnityEngine;

/// <summary>
/// Camera image effect that draws the frame through mat when active, and unchanged otherwise.
/// </summary>
public class ForestFog : MonoBehaviour
{
    public Material mat;
    public bool active;

    void OnRenderImage(RenderTexture sourceImage, RenderTexture destinationImage)
    {
        // When inactive the frame is copied through unchanged.
        if (active)
        {
            Graphics.Blit(sourceImage, destinationImage, mat);
        }
        else
        {
            Graphics.Blit(sourceImage, destinationImage);
        }
    }
}
