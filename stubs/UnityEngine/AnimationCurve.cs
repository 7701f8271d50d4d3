// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe: Hermite curves evaluated for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These keyframes have no weights or weighted mode, unlike Unity's, whose weighted tangents
    /// can reshape a segment; every segment here is a plain cubic Hermite.
    /// </summary>
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { if (keys != null) this.keys = keys; }
        public AnimationCurve() { }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set { m_Keys.Clear(); if (value != null) m_Keys.AddRange(value); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }

        /// <summary>Cubic Hermite between neighbouring keys (out tangent of the left, in tangent of the right); clamped outside.</summary>
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
    }
}
