// Stand-in for Unity's UnityEngine.Gradient: color and alpha keys evaluated for real.
using System;

namespace UnityEngine
{
    public enum GradientMode { Blend = 0, Fixed = 1 }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// Keys can only come from serialized data in this stub; Unity's Gradient also sets them
        /// through colorKeys, alphaKeys and SetKeys.
        /// </summary>
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        [SerializeField] GradientMode m_Mode;
        public GradientMode mode { get => m_Mode; set => m_Mode = value; }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = m_ColorKeys.Length;
            if (n > 0)
            {
                int i = Span(n, k => m_ColorKeys[k].time, time, out float t);
                c = i < 0 ? m_ColorKeys[0].color : Color.LerpUnclamped(m_ColorKeys[i].color, m_ColorKeys[Math.Min(i + 1, n - 1)].color, t);
            }
            n = m_AlphaKeys.Length;
            if (n > 0)
            {
                int i = Span(n, k => m_AlphaKeys[k].time, time, out float t);
                c.a = i < 0 ? m_AlphaKeys[0].alpha : Mathf.LerpUnclamped(m_AlphaKeys[i].alpha, m_AlphaKeys[Math.Min(i + 1, n - 1)].alpha, t);
            }
            else c.a = 1f;
            return c;
        }

        // Index of the key at or before time and the fraction toward the next (Fixed mode: the first key at or after time).
        int Span(int n, Func<int, float> keyTime, float time, out float t)
        {
            t = 0f;
            if (time <= keyTime(0)) return -1;
            if (time >= keyTime(n - 1)) return n - 1;
            int i = 0;
            while (keyTime(i + 1) < time) i++;
            if (mode == GradientMode.Fixed) { t = 1f; return i; }
            float d = keyTime(i + 1) - keyTime(i);
            t = d > 0f ? (time - keyTime(i)) / d : 1f;
            return i;
        }
    }
}
