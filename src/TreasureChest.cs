using UnityEngine;

/// <summary>
/// A treasure chest: the frog bow's arrows pass it by.
/// </summary>
public class TreasureChest : MonoBehaviour
{
}
