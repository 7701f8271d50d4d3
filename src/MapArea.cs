using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A room of the world map: its scene name, lower-left cell and size in cells, and its exits and
/// save points in cells local to the area.
/// </summary>
[System.Serializable]
public class MapArea
{
    public string room;
    public int x;
    public int y;
    public int width;
    public int height;
    public Color color;
    public SceneExits.Exit[] exits;
    public List<Vector2I> savePoints = new List<Vector2I>();
    public bool doUnlockMapArea;

    public MapArea(string room, int x, int y, int width, int height, Color color, SceneExits.Exit[] exits)
    {
        this.room = room;
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
        this.color = color;
        this.exits = exits;
    }

    public bool Contains(int cx, int cy)
    {
        return cx >= x && cx < x + width && cy >= y && cy < y + height;
    }
}
