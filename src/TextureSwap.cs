using UnityEngine;

/// <summary>
/// Swaps the main texture of one material of this object's renderer, e.g. an enemy face between its
/// normal (0) and angry (1) expressions.
/// </summary>
public class TextureSwap : MonoBehaviour
{
    public Texture[] textures;
    private Renderer rend;

    public void Swap(int index, int materialIndex = 0)
    {
        if (rend == null)
            rend = GetComponent<Renderer>();
        if (rend == null || index < 0 || index >= textures.Length)
            return;
        Material[] mats = rend.materials;
        if (materialIndex >= 0 && materialIndex < mats.Length)
            mats[materialIndex].mainTexture = textures[index];
    }
}
