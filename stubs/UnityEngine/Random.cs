// Stand-in for Unity (UnityEngine.Random): seeded anew with each scene, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random(0);

        internal static void Reset() => _random = new System.Random(0);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
    }
}
