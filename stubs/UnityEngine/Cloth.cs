// Stand-in for Unity's Cloth: keeps its settings and one skinning coefficient per mesh vertex; nothing is simulated.
namespace UnityEngine
{
    public struct ClothSkinningCoefficient
    {
        public float maxDistance;
        public float collisionSphereDistance;
    }

    public class Cloth : Component
    {
        ClothSkinningCoefficient[] m_Coefficients;

        public Vector3 externalAcceleration { get; set; }
        public Vector3 randomAcceleration { get; set; }

        Mesh SkinMesh
        {
            get { var r = GetComponent<SkinnedMeshRenderer>(); return r != null ? r.sharedMesh : null; }
        }

        /// <summary>Unsimulated, the cloth's particles sit on the skinned mesh's vertices.</summary>
        public Vector3[] vertices => SkinMesh != null ? SkinMesh.vertices : new Vector3[0];

        /// <summary>One per vertex; free to move (maxDistance = float.MaxValue) until set.</summary>
        public ClothSkinningCoefficient[] coefficients
        {
            get
            {
                int n = vertices.Length;
                if (m_Coefficients == null || m_Coefficients.Length != n)
                {
                    var c = new ClothSkinningCoefficient[n];
                    for (int i = 0; i < n; i++)
                        c[i] = m_Coefficients != null && i < m_Coefficients.Length ? m_Coefficients[i]
                            : new ClothSkinningCoefficient { maxDistance = float.MaxValue, collisionSphereDistance = float.MaxValue };
                    m_Coefficients = c;
                }
                return (ClothSkinningCoefficient[])m_Coefficients.Clone();
            }
            set => m_Coefficients = value == null ? null : (ClothSkinningCoefficient[])value.Clone();
        }
    }
}
