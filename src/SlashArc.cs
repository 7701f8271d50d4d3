using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class SlashArc : MonoBehaviour
{
    [Header("Time")]
    [Range(0f, 1f)]
    public float TimeProgress;
    public float Delay;

    [Header("Curve")]
    public Vector3 TargetPosition = new Vector3(0f, 1f, 0f);

    public Vector3 InTangent = new Vector3(0.75f, 0f, 0f);
    public Vector3 OutTangent = new Vector3(0.75f, 0f, 0f);

    [Range(0f, 1f)]
    public float TimeExtremeIn = 0.5f;

    [Range(0f, 1f)]
    public float TimeExtremeOut = 0.5f;

    public float Speed = 1f;
    public int LimitFrames = -1;
    public float StepSize = 0.05f;

    public float WidthOuter = 0.1f;
    public float WidthInner = 0.1f;

    public AnimationCurve WidthOverTime = AnimationCurve.Linear(0f, 1f, 1f, 1f);
    public AnimationCurve WidthOverCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
    public AnimationCurve WidthOverSegment = AnimationCurve.Linear(0f, 1f, 1f, 1f);

    [Header("Color")]
    public Color BaseColor = Color.white;

    public Gradient ColorOverTime = new Gradient();
    public Gradient ColorOverCurve = new Gradient();
    public Gradient ColorOverSegment = new Gradient();

    [Header("Mesh")]
    public bool FaceOutwards = false;
    [Header("UV")]
    public AnimationCurve UVStretch = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve UVStretchEnd = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public bool AdjustStretchOverCurve = false;

    [Header("Debug")]
    public bool PreviewCurve = true;
    public bool PlayOnStart = true;

    float lastProgress;
    bool playing, paused;

    MeshFilter meshFilter;
    Mesh mesh;

    void Start()
    {
        if (PlayOnStart)
        {
            Play();
        }
        else
        {
            TimeProgress = 0f;
            ForceUpdate();
        }
    }

    void Update()
    {
        if (MainScr.isGlobalPaused())
        {
            Pause();
        }
        else
        {
            Resume();
        }

        if (!playing || paused)
        {
            return;
        }

        TimeProgress += Time.deltaTime * Speed;

        if (TimeProgress >= 1f)
        {
            TimeProgress = 0f;
            playing = false;
        }

        GenerateMesh();
    }

    void GenerateMesh()
    {
        // Calculate the progress taking into account how many frames should be used.
        float timeProgress = TimeProgress;
        if (LimitFrames > 0)
        {
            // With LimitFrames set to 4, a progress of 0.6 snaps to 0.5, so the arc steps through
            // 4 poses only.
            timeProgress = Mathf.Floor(TimeProgress * LimitFrames) / LimitFrames;
        }

        // Skips rebuilding when the snapped progress has not changed; ForceUpdate sets
        // lastProgress to -1 to force a rebuild.
        if (timeProgress == lastProgress)
        {
            return;
        }

        // Check if the mesh needs to be initialised.
        if (!mesh)
        {
            mesh = new Mesh();
            mesh.name = "mesh_slash_arc";
        }

        mesh.Clear();

        // Negative progress happens during Delay, because Play starts from -Delay; the mesh stays
        // empty until then.
        if (timeProgress < 0f)
        {
            return;
        }

        // Calculate the times the tail stops and the head starts growing by babying the linear time scale.
        float invOut = (1f - timeProgress) / (1f - TimeExtremeOut);
        // For example, with TimeExtremeIn 0.5 and progress 0.25, powerIn is 0.5, so the head has
        // reached the middle of the curve.
        float powerIn = timeProgress / TimeExtremeIn;

        float timeStart = 1f - Mathf.Min(invOut, 1f);
        float timeEnd = Mathf.Min(powerIn, 1f);

        // Recalc the progress for bending.
        invOut = 1f - invOut;

        // Check that the arc should be drawn at all.
        if (timeStart >= timeEnd || StepSize <= 0f)
        {
            return;
        }

        // Prepare the curve tangents.
        Vector3 startTangent = new Vector3(Mathf.Abs(OutTangent.x), Mathf.Abs(OutTangent.y), Mathf.Abs(OutTangent.z));
        Vector3 endTangent = new Vector3(Mathf.Abs(InTangent.x), Mathf.Abs(InTangent.y), Mathf.Abs(InTangent.z));

        // Prepare the mesh variables.
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<Color> colors = new List<Color>();
        List<int> tris = new List<int>();

        // Iterate the curve.
        float t = timeStart;
        int v = -2;

        // Runs one step past timeEnd and clamps, so the last ring of vertices sits exactly on the
        // head.
        for (; t < timeEnd + StepSize; t += StepSize)
        {
            // Calculate time variables.
            float timeClamp = Mathf.Min(t, timeEnd);

            Vector3 cp = EvaluateCurve(timeClamp);
            Vector3 np = EvaluateCurve(timeClamp + StepSize);
            // Points on both sides give a central-difference direction; at the ends they fall
            // outside 0..1, which the Bezier formula still handles.
            Vector3 pp = EvaluateCurve(timeClamp - StepSize);

            Vector3 dir = (np - pp).normalized;
            Vector3 normal = Vector3.Cross(TargetPosition.normalized, Vector3.Lerp(startTangent, endTangent, timeClamp).normalized);
            Vector3 offset = Vector3.Cross(dir, normal);

            if (FaceOutwards)
            {
                Vector3 temp = normal;
                normal = offset;
                offset = temp;
            }

            // 0 at the tail and 1 at the head. When powerIn equals invOut this divides by zero;
            // timeStart < timeEnd normally rules that out.
            float width = (timeClamp - invOut) / (powerIn - invOut);
            Vector3 d = offset * WidthOverTime.Evaluate(timeProgress) * WidthOverCurve.Evaluate(timeClamp) *
                        WidthOverSegment.Evaluate(width);
            Color c = BaseColor * ColorOverTime.Evaluate(timeProgress) * ColorOverCurve.Evaluate(timeClamp) *
                      ColorOverSegment.Evaluate(width);
            float uvOut = UVStretch.Evaluate(width);

            if (AdjustStretchOverCurve)
            {
                uvOut = Mathf.Lerp(uvOut, UVStretchEnd.Evaluate(width), timeClamp);
            }

            // Add vertices.
            vertices.Add(cp + d * WidthInner);
            vertices.Add(cp - d * WidthOuter);

            // Add normals.
            normals.Add(normal);
            normals.Add(normal);

            // Add colors.
            colors.Add(c);
            colors.Add(c);

            // Add UVs.
            uvs.Add(new Vector2(0f, uvOut));
            uvs.Add(new Vector2(1f, uvOut));

            // Add indices.
            if (v >= 0)
            {
                tris.Add(v);
                tris.Add(v + 1);
                // The two triangles share the edge v+1/v+2 and use the same winding order.
                tris.Add(v + 2);
                tris.Add(v + 3);
                tris.Add(v + 2);
                tris.Add(v + 1);
            }

            v += 2;
        }

        // Build the mesh.
        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        mesh.colors = colors.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = tris.ToArray();

        if (!meshFilter)
        {
            meshFilter = GetComponent<MeshFilter>();
        }

        // meshFilter.mesh is given the reused mesh object, so no new mesh is created per frame.
        meshFilter.mesh = mesh;

        lastProgress = timeProgress;
    }

    /// <summary>
    /// Evaluate the cubic Bezier curve between the start position and target position as a function of time.
    /// </summary>
    /// <param name="time">Time progress (range 0-1).</param>
    /// <returns>Returns the position at a certain time.</returns>
    Vector3 EvaluateCurve(float time)
    {
        float t = 1f - time;
        float tt = time * time;
        float ii = t * t;
        float iii = ii * t;
        float ttt = tt * time;

        // The curve starts at the local origin, so the start term is always zero.
        Vector3 o = iii * Vector3.zero;

        // Control points: origin, OutTangent, TargetPosition + InTangent, TargetPosition.
        o += 3f * ii * time * (Vector3.zero + OutTangent);
        o += 3f * t * tt * (TargetPosition + InTangent);
        o += ttt * TargetPosition;

        return o;
    }

    /// <summary>
    /// Play the arcs from start to finish.
    /// </summary>
    public void Play()
    {
        // Starts at -Delay so the arc stays empty until Delay seconds times Speed have passed.
        TimeProgress = -Delay;
        playing = true;
        ForceUpdate();
    }

    /// <summary>
    /// Resume the update.
    /// </summary>
    public void Resume()
    {
        paused = false;
    }

    /// <summary>
    /// Pause the update.
    /// </summary>
    public void Pause()
    {
        paused = true;
    }

    void OnValidate()
    {
        // Only rebuilds when inspector values change outside play mode; in play mode Update drives
        // the mesh.
        if (Application.isPlaying)
        {
            return;
        }

        ForceUpdate();
    }

    /// <summary>
    /// Regenerates the mesh immediately.
    /// </summary>
    // public function to FORCE update in the editor
    public void ForceUpdate()
    {
        lastProgress = -1f;
        GenerateMesh();
    }

    /// <summary>
    /// Check if the "throw" is playing still.
    /// </summary>
    public bool IsPlaying()
    {
        return playing;
    }
}
