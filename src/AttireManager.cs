/*
 * Shows this object's renderer only while the static Platformer3D.AttireID equals PieceID,
 * checking again on every physics step.
 */
using UnityEngine;

public class AttireManager : MonoBehaviour
{
    public int PieceID;
    public int CurrentPlayerAttireID;

    private Renderer rend;
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void FixedUpdate()
    {
        if (Platformer3D.AttireID != PieceID)
        {
            // The renderer's enabled flag is set only when it differs from the wanted state.
            if (rend.enabled == true)
                rend.enabled = false;
        } else
        {
            if (rend.enabled == false)
                rend.enabled = true;
        }
    }
}
