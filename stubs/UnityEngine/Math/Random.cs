// Stand-in for the Unity engine (UnityEngine.Random): plain math as the game's scripts call it.
using System;

namespace UnityEngine
{
    // Seeded once, so every run draws the same numbers.
    public static class Random
    {
        private const int Steps = 1 << 24;
        private static System.Random s_rng = new System.Random(0);

        internal static void Reset() { s_rng = new System.Random(0); }

        // 0..1, both ends included.
        public static float value { get { return s_rng.Next(0, Steps + 1) / (float)Steps; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min included, max excluded; with max < min, max excluded and min included.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return s_rng.Next(min, max);
            return max + 1 + s_rng.Next(0, min - max);
        }
    }
}
