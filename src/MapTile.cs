using UnityEngine;

/// <summary>
/// One cell of the world map grid and the area (room) it belongs to; discovery is 0 or 1.
/// </summary>
[System.Serializable]
public class MapTile
{
    public string room;
    public int x;
    public int y;
    public Color color;
    public int discovery;

    public MapTile(string room, int x, int y, Color color)
    {
        this.room = room;
        this.x = x;
        this.y = y;
        this.color = color;
    }
}
