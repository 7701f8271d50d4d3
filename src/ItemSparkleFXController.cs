using UnityEngine;

public class ItemSparkleFXController : MonoBehaviour {
    public GameObject DefaultFX; //The green sparkle effect above the item sparkle
    public GameObject VanishFX; //The vanish effect of the green sparkle effect.

    /// <summary>
    /// Swaps the idle sparkle for the vanish effect; both objects must be assigned.
    /// </summary>
    public void Vanish() {
        DefaultFX.transform.gameObject.SetActive(false);
        VanishFX.transform.gameObject.SetActive(true);
    }
}
