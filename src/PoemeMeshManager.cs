/*
 * Shows this object's renderer only while event value 49 equals Phase1, rechecking at Start and on
 * every fixed step.
 */
using UnityEngine;

public class PoemeMeshManager : MonoBehaviour
{
    public int Phase1;
    private Renderer r;
    void Start()
    {
        r = GetComponent<Renderer>();
        UpdateRendering();
    }
    void UpdateRendering() {
        if(GameData.current.MomoEvent[49] == Phase1) {
            r.enabled = true;
        }
        else {
            r.enabled = false;
        }
    }
    void FixedUpdate()
    {
        UpdateRendering();
    }
}
