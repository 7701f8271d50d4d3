/*
 * Fills an xLen by yLen grid with prefab copies spaced prefabScale apart from this object's
 * position, each given a random x and y tilt within rotVariation and parented to this object.
 */
using UnityEngine;

public class RandomTileSpawner : MonoBehaviour {
	public float xLen;
	public float yLen;
	public float rotVariation;
	public float yVariation;
	public GameObject prefab;
	public float prefabScale;
	
	GameObject[] instances;
	// Use this for initialization
	void Start () {
		instances = new GameObject[1000];
		// Loop bounds are floats, so an xLen of 2.5 gives three columns.
		for(int xPos = 0; xPos < xLen; xPos++){
			for(int yPos = 0; yPos < yLen; yPos++){
				instances[yPos] = Instantiate(prefab) as GameObject;
				instances[yPos].transform.position = new Vector3(transform.position.x + xPos*prefabScale, transform.position.y + yPos*prefabScale, transform.position.z);
				Vector3 v3 = new Vector3(UnityEngine.Random.Range(-rotVariation,rotVariation),UnityEngine.Random.Range(-rotVariation,rotVariation),0);
				instances[yPos].transform.Rotate(v3);
				instances[yPos].transform.SetParent(transform);
			}
		}
	}
}
