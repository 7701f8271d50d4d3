using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds every map area and tile parsed from the map text file, and marks grid cells as discovered
/// while the player moves through a room.
/// </summary>
public class MapData : MonoBehaviour
{
    //the map textfile
    public TextAsset mapDataFile;

    //the map area source of truth for all map areas
    public List<MapArea> mapAreas = new List<MapArea>();

    //the map tile source of truth for all map tiles
    public List<MapTile> mapTiles = new List<MapTile>();

    //the width & height of the map
    public static int mapWidth = 256;
    public static int mapHeight = 128;

    // Use this for initialization
    void Awake()
    {
        // Registered in Awake so other scripts can reach MainScr.mapData from their own Start,
        // before LoadMapData has run.
        MainScr.mapData = this;
        // Runs while mapTiles is still empty, because LoadMapData only fills it in Start, so this
        // call resets nothing here.
        ClearDiscovery();
    }

    void Start()
    {
        //load the map data
        LoadMapData();
        Debug.LogFormat("Map Data loaded ({0} areas loaded, {1} tiles loaded). ", mapAreas.Count, mapTiles.Count);
    }

    /// <summary>
    /// Discovery is written to GameData.current.mapDiscoveryData, not to MapTile.discovery, so the
    /// map screen reads its state from that array.
    /// </summary>
    private void FixedUpdate()
    {
        //if the game is not paused and the player is not warping across scenes,
        if (!MainScr.isGlobalPaused() && !MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading && !DebugMapSelector.loading && MainScr.PlayerObj != null && MainScr.currentMapArea != null && MainScr.CameraBoundary != null)
        {
            //get some camera data
            Vector3 cameraPosition = MainScr.CameraBoundary.transform.position;
            // Shifts the camera boundary's centre to its lower-left corner, so positions measured
            // from it are never negative inside the room.
            cameraPosition.x -= MainScr.CameraBoundary.transform.localScale.x / 2;
            cameraPosition.y -= MainScr.CameraBoundary.transform.localScale.y / 2;

            //get the player position relative to the camera
            Vector3 localPlayerPosition = (MainScr.PlayerObj.transform.position - cameraPosition);
            // One map cell covers 16 by 9 world units. For example, a player 40 units right and 20
            // units up of the corner is in cell (2, 2).
            localPlayerPosition.x = Mathf.FloorToInt(localPlayerPosition.x / 16);
            localPlayerPosition.y = Mathf.FloorToInt(localPlayerPosition.y / 9);

            //combine the local position with the current map area's offsets to get the world map position
            Vector3 worldPosition = localPlayerPosition;
            // The area's x,y is its lower-left cell on the 256x128 world grid, so adding it turns
            // a room-local cell into a world cell.
            worldPosition.x += MainScr.currentMapArea.x;
            worldPosition.y += MainScr.currentMapArea.y;

            //round into an integer value
            int mapX = Mathf.RoundToInt(worldPosition.x);
            int mapY = Mathf.RoundToInt(worldPosition.y);

            //clamp values to within the map area's grid size
            if (mapX < MainScr.currentMapArea.x)
            {
                // Clamping keeps a player standing past the room edge inside this area's own
                // cells, so a neighbouring room is never revealed.
                mapX = MainScr.currentMapArea.x;
            }
            else if (mapX > MainScr.currentMapArea.x + MainScr.currentMapArea.width - 1)
            {
                mapX = MainScr.currentMapArea.x + MainScr.currentMapArea.width - 1;
            }
            if (mapY < MainScr.currentMapArea.y)
            {
                mapY = MainScr.currentMapArea.y;
            }
            else if (mapY > MainScr.currentMapArea.y + MainScr.currentMapArea.height - 1)
            {
                mapY = MainScr.currentMapArea.y + MainScr.currentMapArea.height - 1;
            }

            //if this area can unlock an entire map area, do so
            bool dataChanged = false;
            // Rooms flagged by an UNLOCKMAPAREA line reveal all their cells on the first tick
            // spent in them, not only the cell under the player.
            if(MainScr.currentMapArea.doUnlockMapArea)
            {
                // Bounds are inclusive, running from x to x + width - 1, which is the same range
                // the clamp above allows.
                for(int x = MainScr.currentMapArea.x; x <= MainScr.currentMapArea.x + MainScr.currentMapArea.width - 1; x++)
                {
                    for(int y = MainScr.currentMapArea.y; y <= MainScr.currentMapArea.y + MainScr.currentMapArea.height - 1; y++)
                    {
                        if(GameData.current.mapDiscoveryData[x, y] == 0)
                        {
                            GameData.current.mapDiscoveryData[x, y] = 1;
                            dataChanged = true;
                        }
                    }
                }
            }
            else
            {
                //set the corresponding discovery data position value to reveal
                if (GameData.current.mapDiscoveryData[mapX, mapY] == 0)
                {
                    GameData.current.mapDiscoveryData[mapX, mapY] = 1;
                    dataChanged = true;
                }
            }

            //if data was changed, update the map data
            if (dataChanged)
            {
                // Fired only when at least one cell goes from 0 to 1, so the map screen is not
                // redrawn on every physics tick.
                EventManager.TriggerEvent("UpdateMap");
            }
        }
    }

    //read the map text file and load the map data
    void LoadMapData()
    {
        //get the text asset as a string, split the string keeping each line in its own position in the array
        string[] lines = mapDataFile.text.Trim().Split('\n');

        //read the lines for creating areas
        foreach (var line in lines)
        {
            // Lines split on single spaces. Doubled spaces give empty fields and shift every later
            // index, which makes int.Parse throw.
            string[] lineSplit = line.Trim().Split(' ');

            //if not empty, valid line of text
            if (lineSplit.Length >= 2)
            {
                //skip every 'SAVEPT' line, other lines get processed for conversion to map areas and map tiles
                if (lineSplit[0] != "SAVEPT" && lineSplit[0] != "UNLOCKMAPAREA")
                {
                    //string convert to color32
                    Color32 rgb = new Color32((byte)int.Parse(lineSplit[5]), (byte)int.Parse(lineSplit[6]), (byte)int.Parse(lineSplit[7]), 255);
                    // The parsed RGB is overwritten on the next line, so every area and tile gets
                    // red whatever the file says. Columns 5-7 must still be integers, or int.Parse
                    // throws.
                    Color c = (Color)rgb;
                    c = Color.red;

                    //convert the data
                    string name = lineSplit[0];
                    int x = int.Parse(lineSplit[1]);
                    int y = int.Parse(lineSplit[2]);
                    int width = int.Parse(lineSplit[3]);
                    int height = int.Parse(lineSplit[4]);

                    // Area line layout: name x y width height r g b exitCount, then three fields
                    // per exit (gridX gridY dir). Two exits therefore need 9 + 6 = 15 fields.
                    int exitCount = int.Parse(lineSplit[8]);
                    SceneExits.Exit[] exits = new SceneExits.Exit[exitCount];
                    if (exitCount > 0)
                    {
                        for (int i = 0; i < exitCount; i++)
                        {
                            exits[i] = new SceneExits.Exit();
                            // Exit coordinates are local to the area and are only offset by the
                            // area's x,y when they are drawn.
                            exits[i].exitGrid = new Vector2I(int.Parse(lineSplit[9 + i * 3]), int.Parse(lineSplit[10 + i * 3]));
                            exits[i].exitDir = (SceneExits.ExitDirection)int.Parse(lineSplit[11 + i * 3]);
                        }
                    }

                    //create the map area
                    MapArea area = new MapArea(name, x, y, width, height, c, exits);

                    //add the map area in to the list
                    mapAreas.Add(area);

                    //create the corresponding map tiles on the grid
                    for (int xCount = 0; xCount < width; xCount++)
                    {
                        for (int yCount = 0; yCount < height; yCount++)
                        {
                            // One MapTile per cell. Overlapping areas add duplicate coordinates,
                            // and GetMapTile returns whichever was added first.
                            mapTiles.Add(new MapTile(name, x + xCount, y + yCount, c));
                        }
                    }
                }
            }
        }

        //read the lines for assigning savepoints
        foreach (var line in lines)
        {
            // A second pass is needed because save points and unlock flags refer to areas that
            // must already be created, whatever the line order.
            string[] lineSplit = line.Trim().Split(' ');
            if (lineSplit.Length == 3 && lineSplit[0] == "SAVEPT")
            {
                int x = int.Parse(lineSplit[1]);
                int y = int.Parse(lineSplit[2]);

                //find which area the savept belongs to
                foreach (var mapArea in mapAreas)
                {
                    // The upper bound is exclusive. A point inside several overlapping areas is
                    // added to each of them.
                    if (x >= mapArea.x && x < mapArea.x + mapArea.width &&
                      y >= mapArea.y && y < mapArea.y + mapArea.height)
                    {

                        // Stored local to the area, so UpdateMap adds the area's offset back when
                        // drawing.
                        mapArea.savePoints.Add(new Vector2I(x - mapArea.x, y - mapArea.y));
                    }
                }
            }
            else if(lineSplit.Length == 2 && lineSplit[0] == "UNLOCKMAPAREA")
            {
                for(int i = 0; i < mapAreas.Count; i++)
                {
                    if(mapAreas[i].room == lineSplit[1])
                    {
                        // Only the first area with a matching name is flagged. A name that matches
                        // nothing is ignored silently.
                        mapAreas[i].doUnlockMapArea = true;
                        break;
                    }
                }
            }
        }
    }

    //return the reference of the corresponding map area
    public MapArea GetMapArea(string areaName)
    {
        //find the map area
        foreach (MapArea mapArea in mapAreas)
        {
            if (mapArea.room == areaName)
            {
                return mapArea;
            }
        }

        //return null if nothing is found
        return null;
    }

    //return a reference of the corresponding map tile
    public MapTile GetMapTile(int x, int y)
    {
        //find the map tile
        foreach (MapTile tile in mapTiles)
        {
            // Linear search over every tile, so each call costs the size of the whole map.
            if (tile.x == x && tile.y == y)
            {
                return tile;
            }
        }

        //return null if nothing is found
        return null;
    }

    //set the discovery value of a map tile
    public void SetDiscovery(int x, int y, int d)
    {
        MapTile tile = GetMapTile(x, y);
        if (tile != null)
        {
            tile.discovery = d;
        }
    }

    //return a reference of the discovery value
    public int GetDiscovery(int x, int y)
    {
        MapTile tile = GetMapTile(x, y);
        if (tile != null)
        {
            return tile.discovery;
        }
        // -1 means no tile exists at this coordinate, which tells it apart from the undiscovered
        // value 0.
        return -1;
    }

    //reset all of the discovery data
    public void ClearDiscovery()
    {
        for (int i = 0; i < mapTiles.Count; i++)
        {
            MapTile tile = mapTiles[i];
            tile.discovery = 0;
        }
    }

    public int TileCount
    {
        get
        {
            int count = 0;
            // Reads through the static MainScr.mapData rather than this instance. Overlapping
            // areas are counted twice.
            for (int i = 0; i < MainScr.mapData.mapAreas.Count; i++)
            {
                MapArea m = MainScr.mapData.mapAreas[i];
                count += m.width * m.height;
            }
            return count;
        }
    }

    public int DiscoveredTileCount
    {
        get
        {
            int count = 0;
            // Scans the whole 256x128 array, so cells outside any area are counted too if they are
            // ever set to 1.
            for (int x = 0; x < mapWidth; x++)
            {
                for (int y = 0; y < mapHeight; y++)
                {
                    if (GameData.current.mapDiscoveryData[x, y] == 1)
                    {
                        count += 1;
                    }
                }
            }

            return count;
        }
    }
}
