/*
 * Enables only the smear objects whose entry in IDs matches the player's current SwordID, treating
 * IDs and Smears as parallel arrays; this runs once, at Start.
 */
using UnityEngine;

public class SmearManager : MonoBehaviour
{
    public int[] IDs;
    public GameObject[] Smears;
    public int CurrentPlayerSwordID;

    Platformer3D p3d;

    void Start()
    {
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();

        UpdateRendering();
    }

    void UpdateRendering()
    {
        CurrentPlayerSwordID = p3d.SwordID;

        // Smears is indexed up to IDs.Length, so it needs at least as many entries; null slots are
        // skipped.
        for (int i = 0; i < IDs.Length; i++)
        {
            if (Smears[i] != null)
            {
                if (p3d.SwordID != IDs[i])
                {
                    Smears[i].transform.gameObject.SetActive(false);
                }
                else
                {
                    Smears[i].transform.gameObject.SetActive(true);
                }
            }
        }
    }
}
