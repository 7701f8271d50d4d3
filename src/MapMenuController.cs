using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Draws discovered cells as UI tiles, and runs either as a pause-menu screen or, when ingameMap is
/// set, as an overlay held open with the Map button.
/// </summary>
public class MapMenuController : GenericMenuController
{
    //the map text (HUD)
    public TMPro.TMP_Text subText;

    //the tilemap used for drawing the map tiles
    public Sprite[] mapTilemap;
    public GameObject mapTilePrefab;

    //the marker representing the player
    public GameObject mapMarker;

    //the map tiles object to move around with the player
    public GameObject mapTiles;

    //reference of the object's components
    private CanvasGroup mapTilesCanvasGroup;

    //the map parent object to parent to
    public GameObject mapParent;

    //the object to contain the map parent object that will be zoomed in
    public GameObject mapZoom;

    //the text object
    public GameObject textOverlay;

    //the map's area background
    public RectTransform mapBackgroundRT;

    //the individual tile transform to move around with the player
    private RectTransform mapTilesRectTransform;

    //the zoom transform to zoom in and out
    private RectTransform mapZoomRectTransform;

    //the blinking marker
    private Image mapMarkerImage;
    private float mapMarkerFlash = 0f;

    //whether this is the ingame map overlay, and whether it is currently shown
    public bool ingameMap;
    public bool ingameMapActive;

    //the range of map tiles to zoom out to, and the size of the tiles themselves
    private float baseZoom = 2.0f;
    private float zoomLevel = 2.0f;
    private float zoomLevelMax = 6.0f;
    /// <summary>
    /// Each map cell is drawn as 8x8 UI units, and the marker, tile positions and pan limits all
    /// scale from this value.
    /// </summary>
    private Vector2 displayTileSize = new Vector2(8, 8);

    //the map data from the source of truth
    public MapData mapData;

    //the map tile instances
    private List<MapTileInstance> mapTileInstances = new List<MapTileInstance>();

    //the clamped boundaries
    private Vector2 clampMin;
    private Vector2 clampMax;

    //listening events
    UnityEngine.Events.UnityAction eventListener;
    UnityEngine.Events.UnityAction mapUpdateEventListener;

    //get the references
    protected override void Awake()
    {
        //parent awake
        base.Awake();

        //get the object's components
        mapZoomRectTransform = mapZoom.GetComponent<RectTransform>();
        mapTilesRectTransform = mapTiles.GetComponent<RectTransform>();
        // The canvas group hides the tiles through alpha, so they stay instantiated while the map
        // is not valid for the current scene.
        mapTilesCanvasGroup = mapTiles.GetComponent<CanvasGroup>();
    }

    // Use this for initialization
    void Start()
    {
        //update the position of everything
        UpdatePositions(true);

        //force reset the scale of mapTiles
        mapTiles.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        //get the capped size of the map pin
        mapMarker.GetComponent<RectTransform>().sizeDelta = displayTileSize;
        mapMarkerImage = mapMarker.GetComponent<Image>();

        //create an event listener to reset everything
        eventListener = ResetMap;
        EventManager.StartListening("ResetMapData", eventListener);

        mapUpdateEventListener = UpdateMap;
        EventManager.StartListening("UpdateMap", mapUpdateEventListener);
    }

    protected override void InputUpdate()
    {
        //if cancel is pressed, return to the previous menu
        if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
        {
            //switch to menu state
            OpenMenu(10, true);

            //play sfx
            pauseScreen.PlaySFX(2, -1);
        }
        else
        {
            // Panning and zoom are ignored in hidden scenes or when no area is current, which
            // matches the hidden map there.
            string mapAreaName = SceneManager.GetActiveScene().name;
            if (IsValidMapArea(mapAreaName))
            {
                //move the map tiles
                Vector2 movement = Vector2.zero;
                // Pressing right moves the tiles left, so the view pans right across the map.
                if (Controller.ThumbStickL.x > 0.5f || Controller.isButtonDownUpdate(Controller.Keys.Right))
                {
                    movement.x -= 1;
                }
                if (Controller.ThumbStickL.x < -0.5f || Controller.isButtonDownUpdate(Controller.Keys.Left))
                {
                    movement.x += 1;
                }
                if (Controller.ThumbStickL.y > 0.5f || Controller.isButtonDownUpdate(Controller.Keys.Up))
                {
                    movement.y -= 1;
                }
                if (Controller.ThumbStickL.y < -0.5f || Controller.isButtonDownUpdate(Controller.Keys.Down))
                {
                    movement.y += 1;
                }

                //zoom in and out on the map tile
                if (Controller.ThumbStickR.y > 0.5f || Controller.isButtonDownUpdate(Controller.Keys.SwitchItemR))
                {
                    // Zoom moves at 8 units per second between baseZoom (2) and zoomLevelMax (6).
                    // The applied scale is 1 + zoomLevel, giving 3x to 7x.
                    zoomLevel = Mathf.MoveTowards(zoomLevel, zoomLevelMax, deltaTime * 8.0f);
                }
                if (Controller.ThumbStickR.y < -0.5f || Controller.isButtonDownUpdate(Controller.Keys.SwitchItemL))
                {
                    zoomLevel = Mathf.MoveTowards(zoomLevel, baseZoom, deltaTime * 8.0f);
                }

                //update the movement of the map tiles
                if (movement != Vector2.zero)
                {
                    Vector2 move = (Vector2)mapTilesRectTransform.localPosition + movement * deltaTime * 184;
                    // Clamp bounds are negated because the tile layer moves opposite to the view.
                    // The view can centre on any discovered tile's centre but not past the
                    // outermost ones.
                    move.x = Mathf.Clamp(move.x, -clampMax.x, -clampMin.x);
                    move.y = Mathf.Clamp(move.y, -clampMax.y, -clampMin.y);
                    mapTilesRectTransform.localPosition = move;
                }
                else
                {
                    //round on release
                    Vector2 move = (Vector2)mapTilesRectTransform.localPosition;
                    // Snapping to whole units on release keeps the small pixel-art tiles from
                    // sampling between pixels.
                    move.x = Mathf.Round(move.x);
                    move.y = Mathf.Round(move.y);
                    mapTilesRectTransform.localPosition = move;
                }

                mapZoomRectTransform.localScale = new Vector3(1 + zoomLevel, 1 + zoomLevel, 1);
            }
        }
    }

    protected override void Update()
    {
        if (!ingameMap)
        {
            //parent base update
            base.Update();

            //do map stuff
            mapMarkerFlash = (mapMarkerFlash + deltaTime) % 1;
            // The flash value cycles through 0..1 each second. Floor(2 - 2f) is 1 for the first
            // half and 0 for the second, so the marker blinks at 1 Hz.
            mapMarkerImage.color = MainScr.SetColorAlpha(mapMarkerImage.color, Mathf.Floor(2 - mapMarkerFlash * 2));
        }
        else
        {
            //handle opening the map while ingame menu
            if (Controller.isButtonDownUpdate(Controller.Keys.Map) && MainScr.sys_cutscene == 0 && MainScr.sys_paused == 0 && MainScr.sys_scene_loading == 0)
            {
                if (ingameMapActive == false)
                {
                    // Called before ingameMapActive is set, so the map is rebuilt and recentred
                    // only on the frame the button is first pressed.
                    OnSetActive();
                    ingameMapActive = true;
                    canvasGroup.alpha = 1;
                }
            }
            else
            {
                if (ingameMapActive == true)
                {
                    ingameMapActive = false;
                    canvasGroup.alpha = 0;
                }
            }

            if (ingameMapActive)
            {
                mapMarkerFlash = (mapMarkerFlash + Time.deltaTime) % 1;
                mapMarkerImage.color = MainScr.SetColorAlpha(mapMarkerImage.color, Mathf.Floor(2 - mapMarkerFlash * 2));
            }
            else
            {
                mapMarkerFlash = 0;
            }
        }
    }

    private void FixedUpdate()
    {
        if (ingameMap && ingameMapActive)
        {
            //update the positions
            UpdatePositions();

            //move the map tiles object to the player's position (inverse)
            Vector3 target = (mapMarker.transform.localPosition + new Vector3(4, 4)) * -1;
            // Time.deltaTime * 6 gives about 0.12 per step at a 0.02 s fixed step, so the view
            // eases toward the player rather than snapping.
            mapTilesRectTransform.localPosition = Vector3.Lerp(mapTilesRectTransform.localPosition, target, Time.deltaTime * 60 * 0.1f);
        }
    }

    protected override void OnSetActive()
    {
        //update the positions
        UpdatePositions();
        // Tiles already spawned are kept, and SpawnTile skips duplicates, so only newly discovered
        // cells create objects.
        UpdateMap();

        //reset things
        mapMarkerFlash = 0;
        zoomLevel = 4.0f;

        //reset the mapTiles object's position to 0
        mapTilesRectTransform.localPosition = Vector2.zero;

        //set the scale of the map parent object
        mapZoomRectTransform.localScale = new Vector3(baseZoom + zoomLevel, baseZoom + zoomLevel, 1);

        //set the target position instantly when called
        mapTilesRectTransform.localPosition = (mapMarker.transform.localPosition + new Vector3(4, 4)) * -1;
    }

    //update the position of the map according to the player's relative position in the map area
    public void UpdatePositions(bool forced = false)
    {
        string mapAreaName = SceneManager.GetActiveScene().name;
        if (IsValidMapArea(mapAreaName) && MainScr.CameraBoundary != null)
        {
            //get the camera position
            Vector3 cameraPosition = MainScr.CameraBoundary.transform.position;
            cameraPosition.x -= MainScr.CameraBoundary.transform.localScale.x / 2;
            cameraPosition.y -= MainScr.CameraBoundary.transform.localScale.y / 2;

            //get the player position relative to the camera
            Vector3 localPlayerPosition = (MainScr.PlayerObj.transform.position - cameraPosition);
            localPlayerPosition.x = Mathf.FloorToInt(localPlayerPosition.x / 16);
            localPlayerPosition.y = Mathf.FloorToInt(localPlayerPosition.y / 9);

            //clamp it between the current map area's grid size
            localPlayerPosition.x = Mathf.Clamp(localPlayerPosition.x, 0, MainScr.currentMapArea.width - 1);
            localPlayerPosition.y = Mathf.Clamp(localPlayerPosition.y, 0, MainScr.currentMapArea.height - 1);

            //combine the local position with the current map area's offsets to get the world map position
            Vector3 worldPosition = localPlayerPosition;
            worldPosition.x += MainScr.currentMapArea.x;
            worldPosition.y += MainScr.currentMapArea.y;

            //set the subtext (debug display only)
            if (MainScr.sys_debug == 1 && MainScr.debugMode == true)
            {
                subText.text = string.Format("Area name: {0} | Local position: ({1}, {2}) | World position: ({3}, {4})", 
                    MainScr.currentMapArea.room, localPlayerPosition.x, localPlayerPosition.y, worldPosition.x, worldPosition.y);
            }
            else
            {
                subText.text = string.Empty;
            }

            //get the position
            Vector2 mapPos = new Vector2(localPlayerPosition.x + MainScr.currentMapArea.x, localPlayerPosition.y + MainScr.currentMapArea.y);
            mapPos.x = mapPos.x * displayTileSize.x;
            mapPos.y = mapPos.y * displayTileSize.y;

            //set the map marker's position
            mapMarker.GetComponent<RectTransform>().localPosition = mapPos;

            //enable the markers
            mapMarker.SetActive(true);
            // Off the map, the text overlay takes the place of the marker and tiles. On the map,
            // it is hidden.
            textOverlay.SetActive(false);
            mapTilesCanvasGroup.alpha = 1;
        }
        else
        {
            //set the subtext
            subText.text = string.Empty;

            //disable the markers
            mapMarker.SetActive(false);
            textOverlay.SetActive(true);
            mapTilesCanvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// Scenes named here never show the map or marker. Matching ignores case.
    /// </summary>
    private string[] hiddenAreas = new string[]
    {
    "Library", "IllusionA", "IllusionB"
    };

    private bool IsValidMapArea(string currentScene)
    {
        //do nothing if there is no current map area
        if (MainScr.currentMapArea == null)
        {
            return false;
        }

        for (int i = 0; i < hiddenAreas.Length; i++)
        {
            if (currentScene.ToLower() == hiddenAreas[i].ToLower())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Rebuilds the discovered tiles and the pan limits, which are the centres of the outermost
    /// discovered tiles.
    /// </summary>
    void UpdateMap()
    {
        string mapAreaName = SceneManager.GetActiveScene().name;

        //get clamp values
        clampMin = Vector2.zero;
        clampMax = Vector2.zero;
        bool firstFound = true;

        if (IsValidMapArea(mapAreaName))
        {
            //go through all of the map areas
            for (int i = 0; i < mapData.mapAreas.Count; i++)
            {
                MapArea m = mapData.mapAreas[i];

                //go through each tile in this map area
                for (int x = 0; x < m.width; x++)
                {
                    for (int y = 0; y < m.height; y++)
                    {
                        //figure out which tile to draw
                        int newID = 0;

                        // Tile ids pick the sprite and rotation in SpawnTile: 1-3 horizontal
                        // strip, 4-6 vertical strip, 7 a single cell, 8-16 the inner, edge and
                        // corner pieces of larger rooms.
                        if (m.height == 1 && m.width == 1) { newID = 7; }
                        else if (m.height == 1)
                        {
                            if (x == 0) { newID = 1; }
                            else if (x == m.width - 1) { newID = 3; }
                            else { newID = 2; }
                        }
                        else if (m.width == 1)
                        {
                            if (y == 0) { newID = 6; }
                            else if (y == m.height - 1) { newID = 4; }
                            else { newID = 5; }
                        }
                        else
                        {
                            if (x == 0)
                            {
                                if (y == 0) { newID = 13; }
                                else if (y == m.height - 1) { newID = 15; }
                                else { newID = 9; }
                            }
                            else if (x == m.width - 1)
                            {
                                if (y == 0) { newID = 14; }
                                else if (y == m.height - 1) { newID = 16; }
                                else { newID = 10; }
                            }
                            else
                            {
                                if (y == 0) { newID = 11; }
                                else if (y == m.height - 1) { newID = 12; }
                                else { newID = 8; }
                            }
                        }

                        //convert to grid position (with offsets)
                        int gridX = m.x + x;
                        int gridY = m.y + y;

                        // Only discovered cells are drawn. If none are, the limits stay zero and
                        // the background collapses to a single tile at the origin.
                        if (GameData.current.mapDiscoveryData[gridX, gridY] == 1)
                        {
                            SpawnTile(gridX, gridY, newID);

                            if(firstFound)
                            {
                                clampMin.x = (gridX + 0.5f) * displayTileSize.x;
                                clampMax.x = (gridX + 0.5f) * displayTileSize.x;
                                clampMin.y = (gridY + 0.5f) * displayTileSize.y;
                                clampMax.y = (gridY + 0.5f) * displayTileSize.y;
                                firstFound = false;
                            }
                            else
                            {
                                clampMin.x = Mathf.Min(clampMin.x, (gridX + 0.5f) * displayTileSize.x);
                                clampMax.x = Mathf.Max(clampMax.x, (gridX + 0.5f) * displayTileSize.x);
                                clampMin.y = Mathf.Min(clampMin.y, (gridY + 0.5f) * displayTileSize.y);
                                clampMax.y = Mathf.Max(clampMax.y, (gridY + 0.5f) * displayTileSize.y);
                            }
                        }
                    }
                }
            }

            //draw the background
            mapBackgroundRT.anchoredPosition = new Vector2(clampMin.x - (displayTileSize.x * 0.5f), clampMin.y - (displayTileSize.x * 0.5f));
            // The limits run from centre to centre, so one tile size is added to cover the outer
            // half tiles. Discovered tiles from 0 to 3 give 3*8 + 8 = 32 units.
            mapBackgroundRT.sizeDelta = new Vector2(clampMax.x - clampMin.x, clampMax.y - clampMin.y) + displayTileSize;

            //repeat the loop for map exits and save points
            for (int i = 0; i < mapData.mapAreas.Count; i++)
            {
                MapArea m = mapData.mapAreas[i];

                //go through each tile in this map area's exit
                for (int x = 0; x < m.exits.Length; x++)
                {
                    //figure out which tile to draw
                    int newID = 17;

                    // Exit ids 17-20 follow direction. Any other direction keeps the default of
                    // 17.
                    switch (m.exits[x].exitDir)
                    {
                        case SceneExits.ExitDirection.Up: newID = 17; break;
                        case SceneExits.ExitDirection.Down: newID = 18; break;
                        case SceneExits.ExitDirection.Left: newID = 19; break;
                        case SceneExits.ExitDirection.Right: newID = 20; break;
                    }

                    //convert to grid position (with offsets)
                    int gridX = m.x + m.exits[x].exitGrid.x;
                    int gridY = m.y + m.exits[x].exitGrid.y;

                    // Exits and save points are drawn only on discovered cells, on top of the room
                    // tile at the same spot.
                    if (GameData.current.mapDiscoveryData[gridX, gridY] == 1)
                    {
                        SpawnTile(gridX, gridY, newID);
                    }
                }

                //go through each tile in this map area's save pt
                for (int x = 0; x < m.savePoints.Count; x++)
                {
                    int gridX = m.savePoints[x].x + m.x;
                    int gridY = m.savePoints[x].y + m.y;

                    if (GameData.current.mapDiscoveryData[gridX, gridY] == 1)
                    {
                        SpawnTile(gridX, gridY, 22);
                    }
                }

            }

            //enable the map
            mapTilesCanvasGroup.alpha = 1;
        }
        else
        {
            //disable the map
            mapTilesCanvasGroup.alpha = 0;
        }
    }

    public void ResetMap()
    {
        //destroy all of the instances
        for (int i = mapTileInstances.Count - 1; i >= 0; i--)
        {
            MapTileInstance instance = mapTileInstances[i];
            // Destroying the objects does not clear the discovery data, so UpdateMap respawns any
            // tile that is still discovered.
            Destroy(instance.gameObject);
        }

        //clear the list
        mapTileInstances.Clear();
    }

    public void SpawnTile(int x, int y, int index)
    {
        //only spawn if there is no existing of the same type @ the same position
        if (HasTileAt(x, y, index))
            return;

        //spawn the object
        GameObject newtile = Instantiate(mapTilePrefab);
        newtile.name = string.Format("MapTile ({0}, {1}) [{2}]", x, y, index);

        //set the parent to the map parent
        newtile.transform.SetParent(mapParent.transform);

        //set the position
        newtile.GetComponent<RectTransform>().anchoredPosition = new Vector2(displayTileSize.x * (x + 0.5f), displayTileSize.y * (y + 0.5f));
        newtile.GetComponent<RectTransform>().localScale = Vector3.one;
        newtile.GetComponent<RectTransform>().sizeDelta = displayTileSize;

        //enable the image
        newtile.GetComponent<Image>().enabled = true;

        //rotation
        float rot = 0;

        //set the properties
        switch (index)
        {
            case 1:
            case 3:
            case 4:
            case 6:
                newtile.GetComponent<Image>().sprite = mapTilemap[1];
                break;
            case 2:
            case 5:
                newtile.GetComponent<Image>().sprite = mapTilemap[2];
                break;
            case 7:
                newtile.GetComponent<Image>().sprite = mapTilemap[7];
                break;
            case 8:
                newtile.GetComponent<Image>().sprite = mapTilemap[12];
                break;
            case 9:
            case 10:
            case 11:
            case 12:
                newtile.GetComponent<Image>().sprite = mapTilemap[5];
                break;
            case 13:
            case 14:
            case 15:
            case 16:
                newtile.GetComponent<Image>().sprite = mapTilemap[6];
                break;
            case 17:
                newtile.GetComponent<Image>().sprite = mapTilemap[8];
                break;
            case 18:
                newtile.GetComponent<Image>().sprite = mapTilemap[9];
                break;
            case 19:
                newtile.GetComponent<Image>().sprite = mapTilemap[10];
                break;
            case 20:
                newtile.GetComponent<Image>().sprite = mapTilemap[11];
                break;
            case 22:
                newtile.GetComponent<Image>().sprite = mapTilemap[13];
                break;
            default:
                // Ids with no sprite, such as 0 or 21, still spawn and are tracked, but their
                // image is disabled.
                newtile.GetComponent<Image>().enabled = false;
                break;
        }

        // Edge and strip pieces reuse one sprite and are rotated to face each side. For example,
        // 9-12 share sprite 5 at 0/180/90/270 degrees.
        switch (index)
        {
            case 5:
            case 6:
            case 11:
            case 14:
                rot = 90;
                break;
            case 3:
            case 10:
            case 16:
                rot = 180;
                break;
            case 4:
            case 12:
            case 15:
                rot = 270;
                break;
            default:
                break;
        }

        newtile.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, rot);

        //add it to the instance list
        mapTileInstances.Add(new MapTileInstance(newtile, x, y, index));
    }

    public bool HasTileAt(int x, int y, int index = -1)
    {
        //go thru the list
        for (int i = 0; i < mapTileInstances.Count; i++)
        {
            MapTileInstance obj = mapTileInstances[i];
            if (obj.x == x && obj.y == y)
            {
                //ignore check if -1
                if (index == -1)
                {
                    return true;
                }

                //check index
                if (index == obj.tileIndex)
                {
                    return true;
                }
            }
        }

        return false;
    }

    //reference class
    private class MapTileInstance
    {
        public GameObject gameObject;
        public int x;
        public int y;
        public int tileIndex;

        public MapTileInstance(GameObject o, int x, int y, int index)
        {
            gameObject = o;
            this.x = x;
            this.y = y;
            this.tileIndex = index;
        }
    }
}
