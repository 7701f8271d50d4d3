using UnityEngine;

/// <summary>
/// Afterimage spawned by GhostingCreate: its material's alpha falls by decaySpeed per 60th of a
/// second, and the object and its baked mesh are destroyed once it is invisible.
/// </summary>
public class GhostingFade : MonoBehaviour
{
    public float decaySpeed = 0.05f;
    private float alpha = 1f;
    private Material mat;

    void Start()
    {
        // Looked up here, since GhostingCreate adds the renderer after this component.
        MeshRenderer r = GetComponent<MeshRenderer>();
        if (r)
            mat = r.material;
    }

    void FixedUpdate()
    {
        if (MainScr.isGlobalPaused())
            return;
        alpha -= decaySpeed * 60f * Time.deltaTime;
        if (mat)
        {
            Color c = mat.color;
            c.a = Mathf.Max(alpha, 0f);
            mat.color = c;
        }
        if (alpha <= 0f)
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf && mf.mesh)
                Destroy(mf.mesh);
            if (mat)
                Destroy(mat);
            Destroy(gameObject);
        }
    }
}
