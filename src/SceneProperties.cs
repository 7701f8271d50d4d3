using UnityEngine;

/// <summary>
/// Per-room settings, kept on the room's camera boundary box (its position the room centre, its
/// scale the room size; the player's ground checks skip its collider). On start it sets the area
/// number and name, announces a new area name, starts the room's music and bounds the 2D camera.
/// </summary>
public class SceneProperties : MonoBehaviour
{
    public int areaNumber;
    /// <summary>
    /// String key of the area name; it is also what saves record as the slot's place.
    /// </summary>
    public string areaName;
    public bool showAreaName = true;
    /// <summary>
    /// MusicController track; -1 keeps whatever plays.
    /// </summary>
    public int bgm = -1;
    public bool useCameraBoundary = true;

    void Start()
    {
        MainScr.currentArea = areaNumber;
        if (!string.IsNullOrEmpty(areaName) && areaName != MainScr.currentAreaName)
        {
            MainScr.currentAreaName = areaName;
            if (showAreaName)
            {
                AreaNamesScr.areaName = areaName;
                AreaNamesScr.mode = "increasing";
            }
        }
        if (bgm >= 0)
        {
            MusicController music = MainScr.MusicControllerObj.GetComponent<MusicController>();
            if (music.currentBGM != bgm)
                music.PlaySong(bgm, true, true);
        }
        if (useCameraBoundary && MainScr.CameraScript2D != null)
        {
            Vector2 c = transform.position;
            Vector2 h = transform.localScale * 0.5f;
            MainScr.CameraScript2D.SetCameraBoundary(c - h, c + h, MainScr.AreaGridSize);
            MainScr.CameraScript2D.useCameraBoundary = true;
        }
    }
}
