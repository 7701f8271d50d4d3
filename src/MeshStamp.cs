/*
 * Places copies of one mesh at many stored matrices, previews them in the editor and bakes them
 * into combined child meshes. Matrices are gathered in transforms, and RebuildMatrixArray copies
 * them into instances, which both preview drawing and baking read. A rebuild is therefore needed
 * after AddInstance before the new entry shows. Update draws only in edit mode with previewBrushes
 * set, and Start bakes only in play mode when generateMeshesOnStart is set.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class MeshStamp : MonoBehaviour
{
    public Mesh SharedMesh;

    public MeshStampLOD[] LODMeshes;

    public float dist;

    public Material SharedMaterial;

    public bool previewBrushes = false;

    public bool generateMeshesOnStart = false;

    [HideInInspector]
    public Matrix4x4[] instances = new Matrix4x4[1];

    [HideInInspector]
    public List<Matrix4x4> transforms = new List<Matrix4x4>();

    void Start()
    {
        if (!Application.isPlaying)
            return;

        if (generateMeshesOnStart)
            CreateMeshes();
    }

    private void Update()
    {
        if (Application.isPlaying)
            return;

        if (!previewBrushes)
            return;

        if (LODMeshes.Length <= 0 || !SharedMaterial)
            return;

        for (int i = 0; i < instances.Length; i++)
        {
            dist = Vector3.Distance(Camera.main.transform.position, transforms[i].GetColumn(3));

            Graphics.DrawMesh(LODMeshes[0].mesh, instances[i], SharedMaterial, gameObject.layer);
        }
    }

    public void AddInstance(Matrix4x4 Object2World)
    {
        transforms.Add(Object2World);
    }

    public void RemoveInstances(Vector3 position, float range)
    {
        for (int i = 0; i < transforms.Count; i++)
        {
            float dist = Vector3.Distance(position, transforms[i].GetColumn(3));
            // The comparison is strict, so a matrix exactly range away is kept.
            if (dist < range)
            {
                transforms.RemoveAt(i);
                // Stepping back after RemoveAt re-checks the element that shifted into slot i, so
                // adjacent matches are all removed.
                i--;
            }
        }

        RebuildMatrixArray();
    }

    public void ClearInstances()
    {
        transforms = new List<Matrix4x4>();
        instances = new Matrix4x4[0];
    }

    public void RebuildMatrixArray()
    {
        instances = new Matrix4x4[transforms.Count];
        for (int i = 0; i < transforms.Count; i++)
        {
            instances[i] = transforms[i];
        }
    }

    public void CreateMeshes()
    {
        if (LODMeshes.Length <= 0 || !SharedMaterial)
            return;

        //Delete old children
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            // Walking from the last child down keeps the remaining indices valid as each child is
            // destroyed; every child goes, not only earlier combined meshes.
            DestroyImmediate(transform.GetChild(i).gameObject);
        }

        //A single combined mesh only supports 65536 vertices
        int vertCount = instances.Length * LODMeshes[0].mesh.vertexCount;
        // Example: 300 instances of a 500-vertex mesh give 150000 vertices, so meshCount is 3 and
        // batchSize is 100, producing CombinedMesh0 to CombinedMesh2.
        int meshCount = Mathf.CeilToInt((float)vertCount / 65536.0f);
        if (meshCount > 1)
        {
            int batchSize = Mathf.CeilToInt((float)instances.Length / meshCount);

            Debug.Log("WARNING! Combined vertex count is exceeding 65536 (" + vertCount + ")! Splitting mesh into " + meshCount + " parts.");

            int counter = 0;
            for (int i = 0; i < instances.Length; i += batchSize)
            {
                int start = i;
                int end = i + batchSize;
                // The last batch is clamped so end never passes instances.Length.
                if (end > instances.Length)
                    end = instances.Length;

                BuildCombinedMesh("CombinedMesh" + counter, start, end);
                counter++;
            }
        }
        else
        {
            BuildCombinedMesh("CombinedMesh", 0, instances.Length);
        }
    }

    public void BuildCombinedMesh(string name, int start, int end)
    {
        CombineInstance[] combine = new CombineInstance[end - start];
        for (int i = start; i < end; i++)
        {
            dist = Vector3.Distance(Camera.main.transform.position, transforms[i].GetColumn(3));

            combine[i - start].mesh = LODMeshes[0].mesh;
            combine[i - start].transform = instances[i];
        }

        GameObject obj = new GameObject(name);
        MeshFilter filter = obj.AddComponent<MeshFilter>();
        filter.sharedMesh = new Mesh();
        // Passing true twice merges all instances into one submesh and applies each matrix to its
        // vertices.
        filter.sharedMesh.CombineMeshes(combine, true, true);

        MeshRenderer renderer = obj.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = SharedMaterial;

        // The new object sits at the world origin, and keeping its world position while parenting
        // leaves baked vertices where the matrices put them.
        obj.transform.SetParent(this.transform, true);
    }
}
