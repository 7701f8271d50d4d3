/*
 * Keeps a list of instances of one prefab under a parent transform, all created inactive up front.
 * Instantiate hands out the first inactive one and reactivates it. A slot whose object was
 * destroyed is refilled with a fresh instance, and when every object is active the pool grows by
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler {
    public List<GameObject> pooledObjects;
    public GameObject pooledObject;
    public int poolAmount;
    private Transform parentTransform;

    public ObjectPooler (GameObject po, int amount, Transform parent) {
        pooledObjects = new List<GameObject> ();
        pooledObject = po;
        poolAmount = amount;
        parentTransform = parent;

        // Fill the pool with inactive objects
        for (int i = 0; i < poolAmount; i++) {
            GameObject obj = (GameObject) UnityEngine.Object.Instantiate (pooledObject, parentTransform);
            obj.SetActive (false);
            pooledObjects.Add (obj);
        }
            
        UnityEngine.Debug.Log ("ObjectPooler created for object " + pooledObject.name);
    }

    public GameObject Instantiate () {
        for (int i = 0; i < pooledObjects.Count; i++) {
            if (pooledObjects [i] == null) {
                // A destroyed pooled object compares equal to null in Unity, so its slot is
                // replaced by a new instance that keeps the prefab's active state.
                GameObject newObj = (GameObject) UnityEngine.Object.Instantiate (pooledObject, parentTransform);
                pooledObjects [i] = newObj;
                return newObj;
            } else {
                if (!pooledObjects [i].activeInHierarchy) {
                    UnityEngine.Debug.Log ("New pooled object instantiated");
                    pooledObjects [i].SetActive (true);
                    return pooledObjects [i];
                }
            }
        }

        GameObject obj = (GameObject) UnityEngine.Object.Instantiate (pooledObject, parentTransform);
        pooledObjects.Add (obj);
        return obj;
    }
}
