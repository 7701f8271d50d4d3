// Stand-in for the Standard Assets image effect UnityStandardAssets.ImageEffects.BlurOptimized: keeps its strength, blurs nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurIntensity;
    }
}
