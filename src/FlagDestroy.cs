/*
 * Destroys its object once event flag MomoEvent[DestroyFlag] equals FlagValue, checked at Start
 * and then every frame.
 */
using UnityEngine;

public class FlagDestroy : MonoBehaviour
{
    public int DestroyFlag;
    public int FlagValue = 1;
    public string Description;

    void CheckDestroy()
    {
        if (GameData.current.MomoEvent[DestroyFlag] == FlagValue)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        CheckDestroy();
    }
    void Update()
    {
        CheckDestroy();
    }
}
