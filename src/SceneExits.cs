using UnityEngine;

/// <summary>
/// Sits on the camera boundary box of an area scene (its position is the room centre, its scale the
/// room size) and turns the player leaving the box through an exit cell of the current map area
/// into a load of the neighbouring area. Cells are 16 by 9 units (MainScr.AreaGridSize), counted
/// from the box's lower-left corner.
/// </summary>
public class SceneExits : MonoBehaviour
{
    // The int values are the direction column of the map file.
    public enum ExitDirection { Up, Down, Left, Right }

    /// <summary>
    /// An opening of a map area: the cell local to the area and the side it leads out of.
    /// </summary>
    [System.Serializable]
    public class Exit
    {
        public Vector2I exitGrid;
        public ExitDirection exitDir;
    }

    public static SceneExits sceneExits;

    private bool exiting;

    void Awake()
    {
        sceneExits = this;
    }

    void OnDestroy()
    {
        if (sceneExits == this) sceneExits = null;
    }

    /// <summary>
    /// True once an exit of this scene has started the load of the next one.
    /// </summary>
    public bool IsExiting()
    {
        return exiting;
    }

    /// <summary>
    /// The lower-left corner of the boundary box.
    /// </summary>
    public Vector3 GetOrigin()
    {
        Vector3 o = transform.position;
        o.x -= transform.localScale.x * 0.5f;
        o.y -= transform.localScale.y * 0.5f;
        return o;
    }

    static Vector3 BoundaryOrigin()
    {
        if (sceneExits != null) return sceneExits.GetOrigin();
        Transform b = MainScr.CameraBoundary.transform;
        return new Vector3(b.position.x - b.localScale.x * 0.5f, b.position.y - b.localScale.y * 0.5f, b.position.z);
    }

    /// <summary>
    /// The player's cell local to the current map area, kept inside the area.
    /// </summary>
    public static Vector2I GetPlayerGridLocation()
    {
        Vector2 size = MainScr.AreaGridSize;
        Vector3 local = MainScr.PlayerObj.transform.position - BoundaryOrigin();
        int x = Mathf.FloorToInt(local.x / size.x);
        int y = Mathf.FloorToInt(local.y / size.y);
        MapArea area = MainScr.currentMapArea;
        if (area != null)
        {
            x = Mathf.Clamp(x, 0, area.width - 1);
            y = Mathf.Clamp(y, 0, area.height - 1);
        }
        return new Vector2I(x, y);
    }

    /// <summary>
    /// True if the current map area has an exit at cell (x, y) towards dir and an area lies beyond it.
    /// </summary>
    public static bool CanExit(int x, int y, ExitDirection dir)
    {
        MapArea area = MainScr.currentMapArea;
        if (area == null || area.exits == null || (sceneExits != null && sceneExits.exiting)) return false;
        for (int i = 0; i < area.exits.Length; i++)
        {
            Exit e = area.exits[i];
            if (e != null && e.exitGrid.x == x && e.exitGrid.y == y && e.exitDir == dir)
            {
                Vector2I cell;
                return FindDestination(area, x, y, dir, out cell) != null;
            }
        }
        return false;
    }

    /// <summary>
    /// Loads the area beyond exit (x, y, dir); DebugMapSelector places the player in the cell
    /// entered, at the same offset along the edge crossed.
    /// </summary>
    public static void DoExit(int x, int y, ExitDirection dir)
    {
        MapArea area = MainScr.currentMapArea;
        Vector2I cell = Vector2I.Zero;
        MapArea dest = area == null ? null : FindDestination(area, x, y, dir, out cell);
        if (dest == null)
        {
            Debug.LogWarningFormat("[EXIT] No area beyond ({0}, {1}) {2}.", x, y, dir);
            return;
        }
        Vector2 size = MainScr.AreaGridSize;
        Vector3 local = MainScr.PlayerObj.transform.position - BoundaryOrigin();
        DebugMapSelector.exit_position = new Vector2(local.x - x * size.x, local.y - y * size.y);
        DebugMapSelector.exit_destination = cell;
        DebugMapSelector.exit_direction = dir;
        DebugMapSelector.exit_transition = true;
        DebugMapSelector.debugOption = false;
        DebugMapSelector.sc_load_name = dest.room;
        if (sceneExits != null) sceneExits.exiting = true;
        MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();
    }

    /// <summary>
    /// The other map area holding the world cell next to (x, y) towards dir, and that cell local to it.
    /// </summary>
    static MapArea FindDestination(MapArea area, int x, int y, ExitDirection dir, out Vector2I cell)
    {
        int wx = area.x + x;
        int wy = area.y + y;
        switch (dir)
        {
            case ExitDirection.Up: wy++; break;
            case ExitDirection.Down: wy--; break;
            case ExitDirection.Left: wx--; break;
            case ExitDirection.Right: wx++; break;
        }
        cell = Vector2I.Zero;
        if (MainScr.mapData == null) return null;
        foreach (MapArea m in MainScr.mapData.mapAreas)
        {
            if (m != area && m.Contains(wx, wy))
            {
                cell = new Vector2I(wx - m.x, wy - m.y);
                return m;
            }
        }
        return null;
    }
}
