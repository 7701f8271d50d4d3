using UnityEngine;

/// <summary>
/// Merges all child meshes, including its own filter, into one mesh on this object at Start.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshMerger2 : MonoBehaviour {

	public MeshMerger2 () {

	}
	
	// Use this for initialization
	void Start () {
		//	Get references to meshes and create a new array to hold the
		//	data that will combine them.
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			// Combines in world space, so the merged mesh is only placed correctly if this object
			// sits at the world origin with no rotation or scale.
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;

			// Switch this to false if you don't want to disable
			// the submeshes that you have just merged.
			meshFilters[i].gameObject.active = false;
		}
		
		//	Create a new mesh on the parent object and assign
		//	it with the combined meshes.
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		// Second true merges into one submesh, so a single material is used for all pieces.
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true, true);

		//	Show the parent object and all the children
		//	attached to it as one mesh. If you don't do
		//	this the parent won't be initially visible.
		transform.gameObject.active = true;
	}
}
