/*
 * Draws fading after-images of a group of renderers by snapshotting them with a hidden
 * orthographic camera and showing each snapshot as one quad of a shared dynamic mesh. Start builds
 * the capture camera, a mesh with MaxFrames quads and one texture per slot. While active,
 * FixedUpdate follows the renderers' combined bounds and calls CaptureFrame when the centre has
 * moved far enough or the time interval has passed. CaptureFrame fills one slot in ring order,
 * then repacks every slot texture into the atlas and rewrites all UVs. Update fades each living
 * slot through the gradient and draws the mesh, and the LoadingScreen event stops the effect and
 * collapses every quad.
 */
using UnityEngine;
using UnityEngine.Events;

public class AfterImage : MonoBehaviour
{
    [Header("Control")]
    public bool active;

    public bool Paused;

    public bool randomizePos;

    /// <summary>
    /// Counted down by Time.deltaTime * 60 in FixedUpdate, so it is measured in 60ths of a second;
    /// reaching zero clears active, and a value of zero or less never counts down.
    /// </summary>
    public float resetTimer;

    private UnityAction eventListener;

    private Vector3 pos;

    private float CustomDrawOffset;

    [Header("Camera setup")]
    public Camera ScreenCam;

    public LayerMask RenderLayers;

    public Renderer[] TargetRenderers;

    public Shader ReplacementShader;

    public AfterImage.AtlasRes MaxAtlasResolution;

    public float SpawnOverTime;

    public Gradient ColorOverFrameLifetime;

    /// <summary>
    /// Far clip plane of the capture camera; FixedUpdate places the camera half this distance in
    /// front of the bounds centre, so the targets sit in the middle of the clip range.
    /// </summary>
    public float ClipRange = 10f;

    [Header("Texture")]
    public FilterMode Mode = FilterMode.Bilinear;

    public int AntiAliasing = 2;

    /// <summary>
    /// Clear colour of the capture camera, so it fills every captured pixel the target renderers
    /// don't cover.
    /// </summary>
    public Color BackgroundColor = new Color(0.5f, 0.5f, 0.5f, 0f);

    [Header("Mesh generation")]
    public Shader OutputShader;

    [HideInInspector]
    public int OutputLayer;

    [Header("Spawning")]
    public int MaxFrames = 5;

    public float FrameStartLifetime = 1f;

    public float SpawnOverDistance = 0.5f;

    /// <summary>
    /// Seconds of life left for each slot; DrawImages skips a slot once this is below zero, and
    /// CaptureFrame restarts it at FrameStartLifetime.
    /// </summary>
    private float[] frameLifetime;

    /// <summary>
    /// Slot the next CaptureFrame writes; it wraps modulo MaxFrames, so the oldest snapshot is
    /// overwritten first.
    /// </summary>
    private int currentFrame;

    /// <summary>
    /// Bounds centre at the last distance-triggered capture; activeEffect and ResetEffect set it
    /// back to the origin.
    /// </summary>
    private Vector2 deltaPos;

    private float timeToNextCapture;

    private Camera cam;

    private Bounds bounds;

    public Texture2D atlas;

    private int atlasRes;

    private Texture2D[] atlasContent;

    private Rect[] atlasRects;

    private Mesh mesh;

    private Material mat;

    /// <summary>
    /// CPU copies of the mesh data, four entries per slot in the corner order bottom-left,
    /// top-left, bottom-right, top-right.
    /// </summary>
    private Vector3[] vertices;

    private Vector2[] texcoords;

    private Color32[] colors;

    private void Start()
    {
        eventListener = new UnityAction(UpdateRendering);
        EventManager.StartListening("LoadingScreen", eventListener);
        // Disabling the component stops Update and FixedUpdate, but the rest of Start still runs.
        if (!OutputShader)
        {
            enabled = false;
        }
        ScreenCam = MainScr.MainCameraObj;
        // The capture camera is disabled below, so it renders only when CaptureFrame calls
        // cam.Render().
        cam = gameObject.AddComponent<Camera>();
        cam.orthographic = true;
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = BackgroundColor;
        cam.cullingMask = RenderLayers;
        cam.nearClipPlane = 0.0001f;
        cam.farClipPlane = ClipRange;
        cam.allowHDR = false;
        cam.useOcclusionCulling = false;
        if (ReplacementShader)
        {
            cam.SetReplacementShader(ReplacementShader, string.Empty);
        }
        cam.enabled = false;
        // The added camera looks down +Z with no rotation or scale; after this, FixedUpdate
        // changes only its position.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        // Every per-slot array is sized from MaxFrames here, so MaxFrames must not change after
        // Start.
        frameLifetime = new float[MaxFrames];
        mesh = new Mesh();
        mesh.name = "After image";
        mesh.MarkDynamic();
        mat = new Material(OutputShader);
        vertices = new Vector3[MaxFrames * 4];
        texcoords = new Vector2[MaxFrames * 4];
        colors = new Color32[MaxFrames * 4];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = Vector3.zero;
            texcoords[i] = Vector2.zero;
            colors[i] = Color.white;
        }
        // Each slot gets two triangles, (0,1,2) and (3,2,1), covering its quad; for example, slot
        // 2 uses vertices 8 to 11 and triangle indices 12 to 17.
        int[] triangles = new int[MaxFrames * 6];
        for (int frame = 0; frame < MaxFrames; frame++)
        {
            int vertexIndex = frame * 4;
            int triangleIndex = frame * 6;
            triangles[triangleIndex++] = vertexIndex;
            triangles[triangleIndex++] = vertexIndex + 1;
            triangles[triangleIndex++] = vertexIndex + 2;
            triangles[triangleIndex++] = vertexIndex + 3;
            triangles[triangleIndex++] = vertexIndex + 2;
            triangles[triangleIndex] = vertexIndex + 1;
        }
        mesh.vertices = vertices;
        mesh.uv = texcoords;
        mesh.colors32 = colors;
        mesh.triangles = triangles;
        // Maps the inspector choice to the atlas side length, for example _1024x1024 gives 1024;
        // PackTextures uses it as the maximum atlas size.
        switch (MaxAtlasResolution)
        {
            case AfterImage.AtlasRes._256x256:
                atlasRes = 256;
                break;
            case AfterImage.AtlasRes._512x512:
                atlasRes = 512;
                break;
            case AfterImage.AtlasRes._1024x1024:
                atlasRes = 1024;
                break;
            case AfterImage.AtlasRes._2048x2048:
                atlasRes = 2048;
                break;
            case AfterImage.AtlasRes._4096x4096:
                atlasRes = 4096;
                break;
        }
        atlas = new Texture2D(atlasRes, atlasRes, TextureFormat.ARGB32, false, false);
        atlasContent = new Texture2D[MaxFrames];
        atlasRects = new Rect[MaxFrames];
        for (int i = 0; i < MaxFrames; i++)
        {
            // 1x1 placeholders give PackTextures a texture for every slot before all slots have
            // been captured.
            atlasContent[i] = new Texture2D(1, 1, TextureFormat.ARGB32, false, false);
        }
    }

    /// <summary>
    /// Runs on the LoadingScreen event: stops capturing and collapses every quad, but leaves the
    /// lifetimes as they are.
    /// </summary>
    public void UpdateRendering()
    {
        active = false;
        ResetEffect();
    }

    private void FixedUpdate()
    {
        if (TargetRenderers.Length == 0 || !ScreenCam)
        {
            return;
        }
        if (active && !Paused && !MainScr.isGlobalPaused())
        {
            UpdateBounds();
            // Example: with ClipRange 10, the camera sits 5 units in front of the bounds centre
            // along -Z.
            transform.position = bounds.center - Vector3.forward * ClipRange * 0.5f;
            // The Vector3 centre is converted to Vector2, so only x and y movement counts; right
            // after activation the centre is compared against the origin.
            if (SpawnOverDistance > 0f && Vector2.Distance(bounds.center, deltaPos) > SpawnOverDistance)
            {
                CaptureFrame();
                deltaPos = bounds.center;
            }
            if (SpawnOverTime > 0f)
            {
                timeToNextCapture += Time.deltaTime;
                if (timeToNextCapture > SpawnOverTime)
                {
                    CaptureFrame();
                    // The modulo keeps the overshoot: with SpawnOverTime 0.1 and an accumulated
                    // 0.13, one frame is captured and 0.03 carries over.
                    timeToNextCapture %= SpawnOverTime;
                }
            }
            if (resetTimer > 0f)
            {
                // Example: resetTimer 30 with 0.02 s steps loses 1.2 per step and reaches zero
                // after 25 steps.
                resetTimer = Mathf.Max(resetTimer - Time.deltaTime * 60f, 0f);
                if (resetTimer == 0f)
                {
                    active = false;
                }
            }
        }
        // Past the early return, Paused is overwritten with the global pause flag on every fixed
        // step, so a value set from outside lasts only until the next step.
        Paused = MainScr.isGlobalPaused();
    }

    private void Update()
    {
        if (!Paused && !MainScr.isGlobalPaused())
        {
            DrawImages();
        }
    }

    private void UpdateBounds()
    {
        // The first renderer seeds the box; later renderers are merged only if they still exist.
        bounds = TargetRenderers[0].bounds;
        for (int i = 1; i < TargetRenderers.Length; i++)
        {
            if (TargetRenderers[i])
            {
                bounds.Encapsulate(TargetRenderers[i].bounds);
            }
        }
    }

    private void DrawImages()
    {
        bool anyAlive = false;
        bool colorsChanged = false;
        for (int i = 0; i < MaxFrames; i++)
        {
            if (frameLifetime[i] < 0f)
            {
                continue;
            }
            anyAlive = true;
            if (!Paused)
            {
                colorsChanged = true;
                // The gradient position is 1 - remaining / start: a fresh slot samples 0, and with
                // FrameStartLifetime 1 and 0.25 s left it samples 0.75.
                SetMeshColor(i, ColorOverFrameLifetime.Evaluate(1f - frameLifetime[i] / FrameStartLifetime));
                frameLifetime[i] -= Time.deltaTime;
                if (frameLifetime[i] <= 0f)
                {
                    // Only the CPU vertex array changes here; the collapsed quad reaches the mesh
                    // the next time SetVertexPos assigns the vertices.
                    RemoveMeshElement(i);
                }
            }
        }
        if (colorsChanged)
        {
            mesh.colors32 = colors;
        }
        pos = Vector3.zero;
        if (randomizePos)
        {
            // The same random offset is used for x and y, so the whole mesh jitters diagonally by
            // up to 0.01.
            CustomDrawOffset = Random.Range(-0.01f, 0.01f);
            pos = new Vector3(CustomDrawOffset, CustomDrawOffset, 0f);
        }
        if (anyAlive)
        {
            // DrawMesh queues the mesh for this frame only, so it is called every Update; shadows
            // and light probes are turned off.
            Graphics.DrawMesh(mesh, Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one), mat, OutputLayer, null, 0, null, false, false, false);
        }
    }

    private void CaptureFrame()
    {
        // The main camera's screen positions of the bounds' x/y corners give the capture size in
        // pixels; for example, corners at x 100 and 228 give width 128.
        Vector2 screenMin = ScreenCam.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.min.y));
        Vector2 screenMax = ScreenCam.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.max.y));
        int width = (int)Mathf.Abs(screenMax.x - screenMin.x);
        int height = (int)Mathf.Abs(screenMax.y - screenMin.y);
        // The quad sits on the bounds' far z face, and its half-sizes are the bounds' x and y
        // extents.
        SetVertexPos(currentFrame, bounds.center + Vector3.forward * bounds.extents.z, bounds.extents.x, bounds.extents.y);
        frameLifetime[currentFrame] = FrameStartLifetime;
        // Replaces the slot's texture with a new one each capture; the earlier texture in that
        // slot is destroyed first.
        Destroy(atlasContent[currentFrame]);
        atlasContent[currentFrame] = new Texture2D(width, height, TextureFormat.ARGB32, false, false);
        atlasContent[currentFrame].filterMode = FilterMode.Point;
        // A temporary target with a 24-bit depth buffer, released as soon as its pixels have been
        // read back.
        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32);
        renderTexture.filterMode = Mode;
        renderTexture.antiAliasing = AntiAliasing;
        // Orthographic size is half the view height, so the view is as tall as the larger side of
        // the bounds.
        cam.orthographicSize = Mathf.Max(bounds.size.x, bounds.size.y) * 0.5f;
        cam.targetTexture = renderTexture;
        cam.Render();
        // ReadPixels reads from the active RenderTexture, so the target is made active before the
        // read and cleared afterwards.
        RenderTexture.active = renderTexture;
        atlasContent[currentFrame].ReadPixels(new Rect(0f, 0f, renderTexture.width, renderTexture.height), 0, 0);
        atlasContent[currentFrame].Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);
        // Every slot is repacked on each capture, with 2 pixels of padding and at most atlasRes
        // per side; the returned normalized rects keep slot order, so rect i belongs to slot i.
        atlasRects = atlas.PackTextures(atlasContent, 2, atlasRes);
        atlas.filterMode = Mode;
        UpdateTexcoords();
        mat.SetTexture("_MainTex", atlas);
        // With MaxFrames 5, slot 4 wraps back to slot 0.
        currentFrame = (currentFrame + 1) % MaxFrames;
    }

    /// <summary>
    /// Writes the atlas rect corners in the same corner order that SetVertexPos uses, then uploads
    /// the UVs for all slots.
    /// </summary>
    public void UpdateTexcoords()
    {
        for (int i = 0; i < MaxFrames; i++)
        {
            Rect rect = atlasRects[i];
            int vertexIndex = i * 4;
            texcoords[vertexIndex] = new Vector2(rect.xMin, rect.yMin);
            texcoords[vertexIndex + 1] = new Vector2(rect.xMin, rect.yMax);
            texcoords[vertexIndex + 2] = new Vector2(rect.xMax, rect.yMin);
            texcoords[vertexIndex + 3] = new Vector2(rect.xMax, rect.yMax);
        }
        mesh.uv = texcoords;
    }

    /// <summary>
    /// width and height are half-sizes, so the quad spans twice each; recalculating the bounds
    /// stops the mesh from being culled at its old extent.
    /// </summary>
    public void SetVertexPos(int index, Vector3 center, float width, float height)
    {
        index *= 4;
        vertices[index] = new Vector3(center.x - width, center.y - height, center.z);
        vertices[index + 1] = new Vector3(center.x - width, center.y + height, center.z);
        vertices[index + 2] = new Vector3(center.x + width, center.y - height, center.z);
        vertices[index + 3] = new Vector3(center.x + width, center.y + height, center.z);
        mesh.vertices = vertices;
        mesh.RecalculateBounds();
    }

    /// <summary>
    /// Changes only the CPU colour array; DrawImages uploads it after its loop.
    /// </summary>
    public void SetMeshColor(int index, Color32 color)
    {
        index *= 4;
        colors[index] = color;
        colors[index + 1] = color;
        colors[index + 2] = color;
        colors[index + 3] = color;
    }

    /// <summary>
    /// Collapses the slot's quad to a single point at the origin so it covers no pixels; the
    /// lifetime is not touched and the mesh is not re-uploaded here.
    /// </summary>
    public void RemoveMeshElement(int index)
    {
        index *= 4;
        vertices[index] = Vector3.zero;
        vertices[index + 1] = Vector3.zero;
        vertices[index + 2] = Vector3.zero;
        vertices[index + 3] = Vector3.zero;
    }

    /// <summary>
    /// time becomes the countdown in 60ths of a second; zero or less keeps the effect running until
    /// UpdateRendering clears it.
    /// </summary>
    public void activeEffect(int time)
    {
        resetTimer = time;
        timeToNextCapture = 0f;
        deltaPos = Vector2.zero;
        active = true;
        Paused = false;
    }

    /// <summary>
    /// Clears the capture timers and collapses every quad, but leaves active unchanged.
    /// </summary>
    public void ResetEffect()
    {
        timeToNextCapture = 0f;
        deltaPos = Vector2.zero;
        for (int i = 0; i < MaxFrames; i++)
        {
            RemoveMeshElement(i);
        }
    }

    public enum AtlasRes
    {
        _256x256,
        _512x512,
        _1024x1024,
        _2048x2048,
        _4096x4096
    }
}
