// Stand-in for the post-processing stack v1 (UnityEngine.PostProcessing): the camera keeps its profile, nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject { }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public static class GraphicsUtils
    {
        public static void Destroy(UnityEngine.Object obj)
        {
            if (obj != null) UnityEngine.Object.Destroy(obj);
        }
    }
}
