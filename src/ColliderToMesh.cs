/*
 * Builds a flat mesh for the MeshFilter from the PolygonCollider2D's points when the component
 * starts, including in edit mode, with Triangulator supplying the triangle indices.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColliderToMesh : MonoBehaviour {
	void Start(){
		int pointCount = 0;
		PolygonCollider2D col = gameObject.GetComponent<PolygonCollider2D>();

		pointCount = col.points.Length;
		MeshFilter mf = GetComponent<MeshFilter>();
		Mesh msh = new Mesh();

		// The 2D points are triangulated, and the same points, lifted to z = 0 in order, become
		// the vertices, so each returned index refers to the matching vertex.
		Vector2[] ver = col.points;
		Vector3[] ver2 = new Vector3[pointCount];

		for(int i = 0; i < pointCount; i ++){
			Vector2 current = ver [i];
			ver2 [i] = new Vector3 (current.x, current.y, 0f);
		}

		Triangulator tr = new Triangulator (ver);
		int[] ind = tr.Triangulate ();
		msh.vertices = ver2;
		msh.triangles = ind;
		mf.mesh = msh;
	}
}
