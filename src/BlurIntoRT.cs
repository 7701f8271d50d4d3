/*
 * Renders the camera into a downscaled texture that is bound to outputMaterial, and blurs each
 * frame with paired horizontal and vertical passes through blurRt, repeated blurItterations times.
 */
using UnityEngine;

[RequireComponent( typeof( Camera ) )]
public class BlurIntoRT : MonoBehaviour
{

    public Material outputMaterial;
    public int downscale = 2;
    public int blurItterations = 1;
    public float blurStrength = 100;

    RenderTexture rt;
    RenderTexture blurRt;
    Camera      cam;
    Material    blurMat;

    void OnRenderImage( RenderTexture src, RenderTexture dest )
    {
        // Rebuilds both textures when missing or when the screen size changes; integer division
        // means a 1920x1080 screen with downscale 2 gives 960x540.
        if( !rt || rt.width != Screen.width / downscale || rt.height != Screen.height / downscale )
        {
            if( rt )
                Destroy( rt );
            if( blurRt )
                Destroy( blurRt );
            rt = new RenderTexture( Screen.width / downscale, Screen.height / downscale, 16 );
            blurRt = new RenderTexture( Screen.width / downscale, Screen.height / downscale, 16 );

            if( !cam )
                cam = GetComponent<Camera>();
            cam.targetTexture = rt;

            if( !blurMat )
                blurMat = new Material( Shader.Find( "Hidden/Blur" ) );

            outputMaterial.SetTexture( "_MainTex", rt );
        }

        for( int i = 0; i < blurItterations; i++ )
        {
            // The step is one texel times blurStrength, so a 960-wide texture at strength 100
            // gives about 0.104.
            blurMat.SetFloat( "_DirX", ( 1.0f / rt.width ) * blurStrength );
            blurMat.SetFloat( "_DirY", 0 );
            // The first pass reads the source frame; later passes blur the previous result again
            // from dest.
            Graphics.Blit( ( i == 0 ) ? src : dest, blurRt, blurMat );

            blurMat.SetFloat( "_DirX", 0 );
            blurMat.SetFloat( "_DirY", ( 1.0f / rt.height ) * blurStrength );
            Graphics.Blit( blurRt, dest, blurMat );
        }
    }
}
