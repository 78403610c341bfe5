// Stand-in for UnityEngine.Random: seedable with InitState.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 0 at start, so every run repeats until InitState is called;
        /// Unity starts from a varying seed.
        /// </summary>
        private static System.Random _random = new System.Random(0);
        private static readonly object _lock = new object();

        public static void InitState(int seed)
        {
            lock (_lock)
            {
                _random = new System.Random(seed);
            }
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>The top is excluded; max not above min gives min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (_lock)
            {
                return _random.Next(min, max);
            }
        }

        public static float value
        {
            get
            {
                lock (_lock)
                {
                    return _random.Next(0, (1 << 24) + 1) / (float)(1 << 24);
                }
            }
        }
    }
}
