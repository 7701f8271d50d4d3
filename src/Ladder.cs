/*
 * Sizes a ladder in both play and edit mode. Every frame it moves the bottom and top triggers to
 * the ladder's base and top, and stretches the BoxCollider to the ladder height plus half a unit.
 * Start derives the step count, and selection gizmos draw the ladder volume and the space above
 * it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Ladder : MonoBehaviour
{
    public float height = 1f;
    public float stepDistance = 0.5f;
    int steps;
    public LadderTrigger bottom, top;

    public int paddingBottom = 1;
    public int paddingTop = 1;

    void Start()
    {
        // Example: height 3 with stepDistance 0.5 gives 6 steps; the cast truncates any fraction.
        steps = (int)(height / (stepDistance));
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0f, 1f, 0f, 0.5f);
        Gizmos.DrawCube(transform.position + new Vector3(0, height * 0.5f, 0f), 
            new Vector3(1f, height, 1f));

        Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
        Gizmos.DrawCube(transform.position + new Vector3(0, height + 0.5f, 0), 
            new Vector3(1f, 1f, 1f));
    }

    void Update()
    {
        if (bottom == null || top == null) return;

        float trigDist = (height + 0.5f);

        // Trigger alignments
        bottom.transform.position = transform.position;
        // The top trigger sits one unit along its own forward beyond the ladder top.
        top.transform.position = transform.position + new Vector3(0, height, 0) + top.transform.forward;

        BoxCollider col = GetComponent<BoxCollider>();
        col.center = new Vector3(0, trigDist / 2f, 0);
        col.size = new Vector3(1, trigDist, 10);
    }

    public int Steps
    { get { return steps; } }
}
