using UnityEngine;

/// <summary>
/// A sprite with the name it is looked up by (HUDMain's icon lists).
/// </summary>
[System.Serializable]
public struct SpriteStruct
{
    public string name;
    public Sprite sprite;
}
