/*
 * Pulsing, optionally fading light that is listed in the static Lights list while enabled.
 * PixelLightCamera walks that list each frame and calls Render, which draws a quad sized to
 * LightRadius with this light's material, but only while PixelLightCamera.active is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class PixelLight : MonoBehaviour
{
    public static List<PixelLight> Lights;
    public bool LastForever = true;
    public float LightRadiusMaxSize = 1f;
    public float LightRadius = 1f;
    public float LightIntensity = 1f;
    [Range(0.0f, 1)]
    public float LightFalloff = 1f;

    public bool active = false;


    public Color LightColor = Color.white;
    Material mat;

    // Use this for initialization
    void Start()
    {
        mat = new Material(Shader.Find("Hidden/PixelLight"));
    }
    void OnEnable()
    {
        if (Lights == null)
        {
            Lights = new List<PixelLight>();
        }
        Lights.Add(this);
    }

    void OnDisable()
    {
        Lights.Remove(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (PixelLightCamera.active) {
            // Swings between LightRadiusMaxSize - 0.25 and LightRadiusMaxSize with amplitude
            // 0.125; for a maximum of 1 the radius moves between 0.75 and 1 about every 1.57
            // seconds.
            LightRadius = (LightRadiusMaxSize - 0.25f + LightRadiusMaxSize)/2f + ((LightRadiusMaxSize - (LightRadiusMaxSize - 0.25f))/2f * Mathf.Sin(Time.time * 4f));

            mat.SetColor("_Color", LightColor);
            mat.SetVector("_Attributes", new Vector4(LightIntensity, LightFalloff, 0, 0));
        }
    }
    private void FixedUpdate()
    {
        if(!LastForever) {
            // Fades at 0.6 intensity per second, so an intensity of 1 reaches 0 and the object is
            // destroyed after about 1.7 seconds.
            LightIntensity = Mathf.MoveTowards(LightIntensity, 0, 0.01f * 60 * Time.deltaTime);

            if (LightIntensity <= 0) {
                Destroy(gameObject);
            }
        }
    }

    public void Render(Mesh quad, int layer)
    {
        if (PixelLightCamera.active) {
            Matrix4x4 matrix = Matrix4x4.TRS(transform.position, Quaternion.identity, Vector3.one * LightRadius * 2);
            Graphics.DrawMesh(quad, matrix, mat, layer);
        }
    }
}
