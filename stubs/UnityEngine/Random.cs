// Stand-in for Unity's UnityEngine.Random: a seeded System.Random behind Unity's static API.
namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = System.Environment.TickCount;
        static System.Random s_Rng = new System.Random(s_Seed);

        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }
        public static int seed { get => s_Seed; set => InitState(value); }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(s_Rng.Next() / (double)(int.MaxValue - 1));
        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>An int in [min, max), max excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (max > min) return min + s_Rng.Next(max - min);
            if (max < min) return min - s_Rng.Next(min - max);
            return min;
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * Mathf.PI * 2f, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), angle = value * Mathf.PI * 2f, r = Mathf.Sqrt(1f - z * z);
                return new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r, z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
        public static Quaternion rotation => rotationUniform;
        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = value, u2 = value * Mathf.PI * 2f, u3 = value * Mathf.PI * 2f;
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin = 1f, float alphaMax = 1f)
        {
            Color c = Color.HSVToRGB(Mathf.Lerp(hueMin, hueMax, value), Mathf.Lerp(saturationMin, saturationMax, value), Mathf.Lerp(valueMin, valueMax, value), true);
            c.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return c;
        }
    }
}
