/*
 * Runs each rendered camera frame through mat's shader before it reaches the destination.
 */
using UnityEngine;

public class GameBrightness : MonoBehaviour {
    public Material mat;
    void OnRenderImage(RenderTexture sourceImage, RenderTexture destinationImage)
    {
        Graphics.Blit(sourceImage, destinationImage, mat);
    }
}
