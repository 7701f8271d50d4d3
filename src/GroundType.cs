/*
 * Labels an object with a surface kind, None by default, for other code to read.
 */
using UnityEngine;

public class GroundType : MonoBehaviour
{
    public enum Property
    {
        None,
        Stone,
        Snow,
        Water,
        Wood,
        Grass
    }

    public Property type = Property.None;
}
