/*
 * Editor placement tool: each BuildObject call scatters NumberOfObjects copies of obj near a
 * raycast hit and records them as one undo group, and Undo removes the latest group. UpdateValues
 * can load per-prefab presets chosen by obj's name. Nothing is placed or undone unless Editing is
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public class SprayPainter : MonoBehaviour
{
    public bool OverwriteObjectValues;
    public bool Editing;
    public float Radius;
    public int NumberOfObjects;
    public float HeightPadding;
    public bool RandomHeightPadding;
    public GameObject obj;
    public Vector3 rotation;
    public Vector3 random_rotation;
    Vector3 spawnPoint;

    /// <summary>
    /// Stack of placement groups, newest last. It is capped at 1000 by dropping the oldest group,
    /// whose objects then stay in the scene but can no longer be undone.
    /// </summary>
    public List<List<Object>> undos = new List<List<Object>>();

    public void UpdateValues()
    {
        // Presets apply only when OverwriteObjectValues is off. A name matching none of them
        // leaves every value as it was, and each preset writes only the fields it lists; for
        // example, random_rotation.z keeps its old value outside the grass preset.
        if (!OverwriteObjectValues)
        {
            if (obj.name == "Ashleaf Brick" || obj.name == "AshleafBrickCluster")
            {
                Radius = 0f;
                NumberOfObjects = 1;
                HeightPadding = 0.05f;
                RandomHeightPadding = false;
                rotation.x = -90f;
                random_rotation.y = 360f;
            }
            else
            if (obj.name == "AshleafStatue")
            {
                Radius = 0f;
                NumberOfObjects = 1;
                HeightPadding = 1f;
                RandomHeightPadding = false;
                rotation.x = -90f;
                random_rotation.y = 360f;
            }
            else
            if (obj.name == "AshleafCrate")
            {
                Radius = 0f;
                NumberOfObjects = 1;
                HeightPadding = 0.7f;
                RandomHeightPadding = false;
                rotation.x = -90f;
                random_rotation.y = 360f;
            }
            else
            if (obj.name == "AshleafStatue (broken)")
            {
                Radius = 0f;
                NumberOfObjects = 1;
                HeightPadding = 1f;
                RandomHeightPadding = false;
                rotation.x = -90f;
                random_rotation.y = 360f;
            }
            else
            if (obj.name == "AshleafGrass1" ||
                obj.name == "AshleafGrass2" ||
                obj.name == "AshleafGrass3" ||
                obj.name == "AshleafGrass4" ||
                obj.name == "ForestGrass1" ||
                obj.name == "ForestGrass2")
            {
                Radius = 1f;
                NumberOfObjects = 5;
                HeightPadding = 0.4f;
                RandomHeightPadding = false;
                rotation.x = 90f;
                random_rotation.y = 0f;
                random_rotation.z = 360f;
            }
            else
            if (obj.name == "Ashleaf Candle")
            {
                Radius = 0.5f;
                NumberOfObjects = 10;
                HeightPadding = 0.1f;
                RandomHeightPadding = true;
                rotation.x = -90f;
                random_rotation.y = 0f;
            }
            else
            if (obj.name == "Ashleaf Vase")
            {
                Radius = 0f;
                NumberOfObjects = 1;
                RandomHeightPadding = false;
                HeightPadding = 0.4f;
                rotation.x = -90f;
                random_rotation.y = 0f;
            }
        }
    }

    public void EditingSwitch()
    {
        Editing = !Editing;
    }

    public void Undo()
    {
        if (Editing)
        {
            print("Undo");
            if (undos.Count > 0)
            {
                List<Object> undo = undos[undos.Count - 1];
                // Pops the group before destroying its objects; DestroyImmediate removes them at
                // once, which is required outside play mode.
                undos.RemoveAt(undos.Count - 1);
                for (int i = 0; i < undo.Count; i++)
                {
                    Object obj = undo[i];
                    DestroyImmediate(obj);
                }
            }
        }
    }

    public void BuildObject(RaycastHit Hit)
    {
        if (Editing)
        {
            List<Object> tempDecals = new List<Object>();
            for (int i = 0; i < NumberOfObjects; i++)
            {
                if (RandomHeightPadding)
                {
                    // Offsets are drawn from 0 to Radius, so copies land in a square on the
                    // positive x and z side of the hit rather than around it. With
                    // RandomHeightPadding, the height lift is also random between 0 and
                    // HeightPadding.
                    spawnPoint = new Vector3(Hit.point.x + Random.Range(0f, Radius), Hit.point.y + Random.Range(0f, HeightPadding), Hit.point.z + Random.Range(0f, Radius));
                }
                else
                {
                    spawnPoint = new Vector3(Hit.point.x + Random.Range(0f, Radius), Hit.point.y + HeightPadding, Hit.point.z + Random.Range(0f, Radius));
                }
                Quaternion rot = new Quaternion();
                // The random draws are added to the rotation field itself, so angles accumulate
                // across copies and calls: with random_rotation.y at 360, each copy starts from
                // the previous copy's y angle.
                rotation.x = rotation.x + Random.Range(0f, random_rotation.x);
                rotation.y = rotation.y + Random.Range(0f, random_rotation.y);
                rotation.z = rotation.z + Random.Range(0f, random_rotation.z);
                rot.eulerAngles = rotation;
                GameObject placed = Instantiate(obj, spawnPoint, rot);
                tempDecals.Add(placed);
            }

            // Adds one entry per call, even when NumberOfObjects is 0 and the group is empty.
            undos.Add(tempDecals);

            while (undos.Count > 1000)
            {
                undos.RemoveAt(0);
            }
        }
    }
}
