using UnityEngine;

/// <summary>
/// One level of detail of a MeshStamp: the mesh drawn for each stamped instance.
/// </summary>
[System.Serializable]
public class MeshStampLOD
{
    public Mesh mesh;
}
