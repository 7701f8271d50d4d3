using UnityEngine;

/// <summary>
/// Window resolutions offered in the settings, ordered from smallest to largest (SaveLoad picks the
/// largest one that fits the monitor by walking up the list); the settings store an index into it.
/// </summary>
public class GameRes : MonoBehaviour
{
    public static Resolution[] resolutions = {
        Res(640, 360), Res(854, 480), Res(1280, 720), Res(1366, 768), Res(1600, 900),
        Res(1920, 1080), Res(2560, 1440), Res(3200, 1800), Res(3840, 2160)
    };

    static Resolution Res(int w, int h)
    {
        Resolution r = new Resolution();
        r.width = w;
        r.height = h;
        r.refreshRate = 60;
        return r;
    }
}
