/*
 * Leaves afterimages behind a skinned character. While active and not paused, it bakes each listed
 * SkinnedMeshRenderer, merges the results into one mesh on a new GameObject drawn with GhostMat
 * and no shadows, and passes the decay speed to a GhostingFade on that object. resetTimer counts
 * down, and at zero the effect switches off and its counters reset.
 */
using UnityEngine;

public class GhostingCreate : MonoBehaviour
{
    public Material GhostMat;
    public float decay = 0.05f;
    public float frequency = 3;
    public SkinnedMeshRenderer[] SkinnedRenderers;
    public bool active;
    public float resetTimer;
    private float step;
    private bool stepCheck;

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            if (active)
            {
                // One ghost spawns once step passes 1, and stepCheck blocks more until step passes
                // frequency and wraps. For example, with frequency 3 and +1 per tick, ghosts come
                // on ticks 2, 6, 10.
                step += 60 * Time.deltaTime;
                resetTimer -= 60 * Time.deltaTime;
                if (step > 1 && stepCheck == false)
                {
                    CombineInstance[] combine = new CombineInstance[SkinnedRenderers.Length];
                    for (int i = 0; i < SkinnedRenderers.Length; i++)
                    {
                        combine[i] = new CombineInstance();

                        combine[i].mesh = new Mesh();
                        SkinnedRenderers[i].BakeMesh(combine[i].mesh);
                        // World position and rotation with unit scale, so the merged mesh lands on
                        // the character's pose while the new object sits near the origin.
                        combine[i].transform = Matrix4x4.TRS(SkinnedRenderers[i].transform.position, SkinnedRenderers[i].transform.rotation, Vector3.one);
                    }

                    var mesh = new Mesh();
                    mesh.CombineMeshes(combine, false, true);
                    for (int i = 0; i < combine.Length; i++)
                    {
                        // The baked meshes are only needed as sources; CombineMeshes has already
                        // copied their data.
                        Destroy(combine[i].mesh);
                    }

                    var combinedGO = new GameObject();
                    combinedGO.AddComponent<GhostingFade>();
                    combinedGO.AddComponent<MeshFilter>();
                    combinedGO.GetComponent<MeshFilter>().mesh = mesh;
                    combinedGO.AddComponent<MeshRenderer>();
                    combinedGO.GetComponent<MeshRenderer>().material = GhostMat;
                    combinedGO.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    combinedGO.GetComponent<GhostingFade>().decaySpeed = decay;
                    // Pushes the ghost one unit along z from where it was created.
                    combinedGO.transform.position = new Vector3(combinedGO.transform.position.x, combinedGO.transform.position.y, combinedGO.transform.position.z + 1);
                    stepCheck = true;
                }

                if (step > frequency)
                {
                    step = 0;
                    stepCheck = false;
                }
            }
            else
            {
                resetTimer = 0; active = false; step = 0; stepCheck = false;
            }

            // This also runs after the active branch, so active needs a positive resetTimer to
            // last past a single tick.
            if (resetTimer <= 0) { resetTimer = 0; active = false; step = 0; stepCheck = false; }
        }
    }
}
