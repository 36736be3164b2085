// Stand-in for Unity's Mathf and Random: float maths helpers and a seeded, reproducible random source.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Uses the same formulas as Unity's Mathf. Unlike Unity's Random, which is seeded differently
    /// on each run, Random here starts from seed 12345 and uses System.Random, so its sequences
    /// repeat from run to run but don't match Unity's for the same seed.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Tan(float f) => (float)Math.Tan(f);
    }

    public static class Random
    {
        const int DefaultSeed = 12345;
        static System.Random rng = new System.Random(DefaultSeed);
        static readonly object gate = new object();

        public static void InitState(int seed) { lock (gate) rng = new System.Random(seed); }
        internal static void ResetState() => InitState(DefaultSeed);

        // Excludes max (returns min when they are equal).
        public static int Range(int min, int max)
        {
            lock (gate)
            {
                if (min < max) return rng.Next(min, max);
                if (min > max) return rng.Next(max + 1, min + 1);
                return min;
            }
        }
    }
}
