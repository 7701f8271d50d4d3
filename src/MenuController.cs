using UnityEngine;

/// <summary>
/// Shared state of the generated settings menu rows: dr is the highest row index created so far,
/// the last row the cursor wraps to.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static int dr;
}
