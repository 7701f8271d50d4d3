/*
 * Advances an in-game hour every physics tick. It eases the directional light's color and
 * intensity, and the scene's ambient light, toward the preset for the current part of the day:
 * dawn from 6, noon from 12, sunset from 17, evening from 19, and night from 22 until 6.
 */
using UnityEngine;

public class DirLightManagement : MonoBehaviour {
    
    Light light;
    public float hour, timeSpd = 0.01f;

    // Use this for initialization
    void Start ()
    {
        light = GetComponent<Light>();
    }

    public Color DawnClr, NoonClr, SunsetClr, EveningClr, NightClr;
    public float DawnInt, NoonInt, SunsetInt, EveningInt, NightInt;
    public Color DawnAmb, NoonAmb, SunsetAmb, EveningAmb, NightAmb;
    private float lerpSpd = 0.002f;

    void FixedUpdate ()
    {
        // At the default speed of 0.01 and a 0.02 s fixed step, hour grows by 0.012 per tick, so a
        // full day takes 40 seconds.
        hour += timeSpd * 60 * Time.deltaTime;
        // Values past 24 restart at 0, dropping any fraction above 24.
        if (hour > 24) {
            hour = 0;
        }
        
        if (hour >= 6 && hour < 12) {
            // Each tick moves 0.2% of the remaining gap and is not scaled by time, so the change
            // slows near the target and never quite reaches it.
            light.color = Color.Lerp(light.color, DawnClr, lerpSpd);
            light.intensity = Mathf.Lerp(light.intensity, DawnInt, lerpSpd);
            RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, DawnAmb, lerpSpd);
        } else if (hour >= 12 && hour < 17) {
            light.color = Color.Lerp(light.color, NoonClr, lerpSpd);
            light.intensity = Mathf.Lerp(light.intensity, NoonInt, lerpSpd);
            RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, NoonAmb, lerpSpd);
        } else if (hour >= 17 && hour < 19) {
            light.color = Color.Lerp(light.color, SunsetClr, lerpSpd);
            light.intensity = Mathf.Lerp(light.intensity, SunsetInt, lerpSpd);
            RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, SunsetAmb, lerpSpd);
        } else if (hour >= 19 && hour < 22) {
            light.color = Color.Lerp(light.color, EveningClr, lerpSpd);
            light.intensity = Mathf.Lerp(light.intensity, EveningInt, lerpSpd);
            RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, EveningAmb, lerpSpd);
        } else if (hour >= 22 || hour < 6) {
            light.color = Color.Lerp(light.color, NightClr, lerpSpd);
            light.intensity = Mathf.Lerp(light.intensity, NightInt, lerpSpd);
            RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, NightAmb, lerpSpd);
        }
    }
}
