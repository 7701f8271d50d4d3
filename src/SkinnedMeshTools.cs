/*
 * Copies the skinned meshes found under one object onto new objects placed under another
 * hierarchy. Each copy's bones are rebound to the same-named transforms in that hierarchy, so the
 * mesh is driven by the other skeleton.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SkinnedMeshTools
{
    public static List<GameObject> AddSkinnedMeshTo(GameObject obj, Transform root)
    {
        // Defaults to deactivating the source object after copying.
        return AddSkinnedMeshTo(obj, root, true);
    }

    public static List<GameObject> AddSkinnedMeshTo(GameObject obj, Transform root, bool hideFromObj)
    {
        List<GameObject> returnList = new List<GameObject>();

        SkinnedMeshRenderer[] renderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            // Creates one new object per renderer, in GetComponentsInChildren order; the list is
            // empty if obj has no skinned renderers.
            returnList.Add(ProcessBonedObject(renderer, root));
        }

        if (hideFromObj)
        {
            obj.SetActiveRecursively(false);
        }

        return returnList;
    }

    private static GameObject ProcessBonedObject(SkinnedMeshRenderer ThisRenderer, Transform root)
    {
        GameObject NewObj = new GameObject(ThisRenderer.gameObject.name);
        NewObj.transform.parent = root;

        SkinnedMeshRenderer NewRenderer = NewObj.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;

        Transform[] NewBones = new Transform[ThisRenderer.bones.Length];
        for (int i = 0; i < ThisRenderer.bones.Length; i++)
        {
            // Bones are matched by name only: if no transform under root has that name, the slot
            // stays null, and duplicate names resolve to the first match.
            NewBones[i] = FindChildByName(ThisRenderer.bones[i].name, root);
        }

        NewRenderer.bones = NewBones;
        NewRenderer.sharedMesh = ThisRenderer.sharedMesh;
        NewRenderer.materials = ThisRenderer.materials;
        return NewObj;
    }

    /// <summary>
    /// Depth-first search that checks the node itself before any of its children.
    /// </summary>
    private static Transform FindChildByName(string ThisName, Transform ThisGObj)
    {
        if (ThisGObj.name == ThisName)
        {
            return ThisGObj.transform;
        }

        foreach (Transform child in ThisGObj)
        {
            Transform found = FindChildByName(ThisName, child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
