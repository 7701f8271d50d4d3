// Stand-in for Unity's Camera and Light: keep their settings; the camera's point conversions and matrices are computed, nothing is drawn.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [System.Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public class Camera : Behaviour
    {
        Matrix4x4? customProjection, customWorldToCamera;
        float? customAspect;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public bool useOcclusionCulling { get; set; } = true;
        public DepthTextureMode depthTextureMode { get; set; }
        /// <summary>Viewport rectangle in normalized screen coordinates.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        int TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        int TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public Rect pixelRect
        {
            get { var r = rect; return new Rect(r.x * TargetWidth, r.y * TargetHeight, r.width * TargetWidth, r.height * TargetHeight); }
            set => rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight);
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect
        {
            get => customAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f);
            set => customAspect = value;
        }

        /// <summary>Half the view's height at the given distance in front of the camera.</summary>
        float HalfHeight(float distance) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float hh = HalfHeight(local.z);
            if (hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * hh * aspect), 0.5f + local.y / (2f * hh), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            // This ray starts at the camera's own position, while Unity's starts on the near clip
            // plane; both pass through the same viewport point.
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        /// <summary>OpenGL-style projection from the camera's settings unless one was set.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection.HasValue) return customProjection.Value;
                float n = nearClipPlane, f = farClipPlane;
                var m = new Matrix4x4();
                if (orthographic)
                {
                    m.m00 = 1f / (orthographicSize * aspect); m.m11 = 1f / orthographicSize;
                    m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
                }
                else
                {
                    float c = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                    m.m00 = c / aspect; m.m11 = c;
                    m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
                }
                return m;
            }
            set => customProjection = value;
        }
        public void ResetProjectionMatrix() => customProjection = null;

        public void ResetWorldToCameraMatrix() => customWorldToCamera = null;

        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth;
            cullingMask = other.cullingMask; eventMask = other.eventMask; clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor; targetTexture = other.targetTexture; renderingPath = other.renderingPath;
            allowHDR = other.allowHDR; allowMSAA = other.allowMSAA; useOcclusionCulling = other.useOcclusionCulling;
            depthTextureMode = other.depthTextureMode; rect = other.rect;
            customProjection = other.customProjection; customWorldToCamera = other.customWorldToCamera; customAspect = other.customAspect;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        public Shader replacementShader { get; private set; }
        public string replacementTag { get; private set; }
        /// <summary>
        /// Shader and tag are only stored for reading back; since Render is empty, nothing is ever
        /// drawn with them, unlike Unity.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag) { replacementShader = shader; this.replacementTag = replacementTag; }
        public void Render() { }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }
}
