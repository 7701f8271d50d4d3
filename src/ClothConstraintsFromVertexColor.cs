/*
 * Editor tool that writes cloth max-distance constraints from the mesh's vertex colors.
 * RunDistanceMatching, run from the context menu, pairs each cloth vertex with the nearest mesh
 * vertex in world space. It then takes that mesh vertex's red channel as the cloth vertex's
 * maxDistance. OnDrawGizmos can draw both vertex sets and the index-to-index links between them
 * for checking the result.
 */
using UnityEngine;
using System.Linq;
public class ClothConstraintsFromVertexColor : MonoBehaviour {
	private Cloth cloth;
	private SkinnedMeshRenderer skinnedMesh;

	[Header("Run from context menu")]
	[Tooltip("Modified constraints won't show until you interact with the constraints menu after hitting edit constraints")]
	public bool showDebugVisualization = false;

	void Start() {
		Initialize();
	}

	private void Initialize() {
		skinnedMesh = GetComponent<SkinnedMeshRenderer>();
		cloth = GetComponent<Cloth>();
	}

	/// <summary>
	/// Cloth vertices are placed through the root bone and mesh vertices through the renderer's
	/// transform. An index past the end yields Vector3.zero.
	/// </summary>
	private Vector3 ClothVert(int index) {
		return index < cloth.vertices.Length ? skinnedMesh.rootBone.TransformPoint(cloth.vertices[index]) : Vector3.zero;
	}

	private Vector3 MeshVert(int index) {
		return index < skinnedMesh.sharedMesh.vertices.Length ? skinnedMesh.transform.TransformPoint(skinnedMesh.sharedMesh.vertices[index]) : Vector3.zero;
	}

	[ContextMenu("Run With Distance Matching")]
	public void RunDistanceMatching() {
		Initialize();

		if (cloth == null) cloth = gameObject.AddComponent<Cloth>();

		print(skinnedMesh.sharedMesh.vertices.Length + " vertices, " + skinnedMesh.sharedMesh.colors.Length +
			" colors, " + cloth.coefficients.Length + " cloth coefficient entries");

		print(cloth.coefficients[0].maxDistance);
		var newCoefficients = new ClothSkinningCoefficient[cloth.coefficients.Length];
		var meshCenter = Vector3.zero;
		for (int i = 0; i < skinnedMesh.sharedMesh.vertices.Length; i++) {
			meshCenter += skinnedMesh.sharedMesh.vertices[i];
		}
		meshCenter /= (float)skinnedMesh.sharedMesh.vertices.Length;
		// Compared against squared distance, so any pair closer than about 0.032 units ends the
		// search at once.
		var EPSILON = 0.001f;
		// Brute force over every cloth and mesh vertex pair. Only maxDistance is set, so
		// collisionSphereDistance stays at its zero default in every new entry.
		for (int clothIndex = 0; clothIndex < cloth.vertices.Length; clothIndex ++) {
			var currentNearest = -1;
			var nearestDistance = float.MaxValue;
			for (int meshIndex = 0; meshIndex < skinnedMesh.sharedMesh.vertices.Length; meshIndex++) {
				var dist = (ClothVert(clothIndex) - MeshVert(meshIndex)).sqrMagnitude;
				if (dist <= EPSILON) {
					currentNearest = meshIndex;
					break;
				}
				if (dist < nearestDistance) {
					nearestDistance = dist;
					currentNearest = meshIndex;
				}
			}
			if (currentNearest >= 0) {
				print(nearestDistance);
				// The mesh needs one color per vertex, because the nearest index is used directly
				// to read colors.
				newCoefficients[clothIndex].maxDistance = skinnedMesh.sharedMesh.colors[currentNearest].r;
			}
		}
		cloth.coefficients = newCoefficients;
		print(cloth.coefficients[0].maxDistance);
	}

	void OnDrawGizmos() {
		if (showDebugVisualization) {
			Initialize();
			if (cloth != null) {
				var center = Vector3.zero;
				for (int i = 0; i < skinnedMesh.sharedMesh.vertices.Length; i++) {
					center += skinnedMesh.sharedMesh.vertices[i];;
				}
				center /= (float)skinnedMesh.sharedMesh.vertices.Length;
				for (int i = 0; i < skinnedMesh.sharedMesh.vertices.Length; i++) {
					if (i > 1) {
						Gizmos.color = new Color(0, 0, 0.7f);
						Gizmos.DrawLine(MeshVert(i), MeshVert(i-1));
						if (i % 3 == 0)
							Gizmos.DrawLine(MeshVert(i), MeshVert(i-2));
					}
					// Links each cloth vertex to the mesh vertex with the same index, tinted by
					// that vertex's color, to show how well the two orderings line up.
					if (i < cloth.vertices.Length) {
						Gizmos.color = skinnedMesh.sharedMesh.colors[i];
						Gizmos.DrawLine(ClothVert(i), MeshVert(i));
						if (i > 1) {
							Gizmos.color = new Color(0.5f, 0, 0);
							Gizmos.DrawLine(ClothVert(i), (ClothVert(i-1)));
							if (i % 3 == 0)
								Gizmos.DrawLine(ClothVert(i), ClothVert(i-2));
						}
					}
				}
			}
		}
	}
}
