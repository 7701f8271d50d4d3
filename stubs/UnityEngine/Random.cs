// Stand-in for Unity's UnityEngine.Random: a seeded System.Random behind Unity's static API.
namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = System.Environment.TickCount;
        static System.Random s_Rng = new System.Random(s_Seed);

        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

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
    }
}
