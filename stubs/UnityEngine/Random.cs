// Stand-in for the Unity engine's UnityEngine.Random, not the real thing.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>A float in min..max, both ends included.</summary>
        public static float Range(float min, float max) => min + (float)Generator.NextDouble() * (max - min);

        /// <summary>An int in min..max-1 (max excluded); min when max is not above min.</summary>
        public static int Range(int min, int max) => max > min ? Generator.Next(min, max) : min;
    }
}
