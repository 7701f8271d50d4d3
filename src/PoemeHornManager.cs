/*
 * Each physics step sets the second material's main texture from tex, chosen by
 * GameData.current.MomoEvent[49].
 */
using UnityEngine;

public class PoemeHornManager : MonoBehaviour
{
    public Texture[] tex;
    private Renderer r;

    // Use this for initialization
	void Start ()
    {
        r = GetComponent<Renderer>();
    }

    void FixedUpdate()
    {
        // Zero picks tex[0] and any other value picks tex[1], so tex needs at least two entries.
        if (GameData.current.MomoEvent[49] == 0)
        {
            r.materials[1].SetTexture("_MainTex", tex[0]);
        }
        else
        {
            r.materials[1].SetTexture("_MainTex", tex[1]);
        }
    }
}
