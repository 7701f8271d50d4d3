/*
 * Holds fog colour, density and the global particle instance in static fields. ResetFog turns
 * scene fog off, sets the particle type back to -1 and destroys any existing instance.
 */
using UnityEngine;

public class FogParticleManager : MonoBehaviour
{
    public static Color FogColor;
    public static float FogDensity;
    public static GameObject GlobalParticleInstance;
    public static int GlobalParticleType = -1;

    public static void ResetFog()
    {
        RenderSettings.fog = false;
        GlobalParticleType = -1;
        if (GlobalParticleInstance != null)
        {
            Destroy(GlobalParticleInstance.gameObject);
            Debug.Log("Global fog destroyed");
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
