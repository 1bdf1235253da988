// Stand-in for Unity's Random: one seedable generator (InitState / seed) shared by all callers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int _seed = Environment.TickCount;
        static System.Random _rng = new System.Random(_seed);

        public static void InitState(int seed)
        {
            _seed = seed;
            _rng = new System.Random(seed);
        }

        public static int seed { get { return _seed; } set { InitState(value); } }

        // 0..1, both ends included.
        public static float value { get { return (float)(_rng.Next(0, 0x1000001) / (double)0x1000000); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min..max-1 (max excluded); min when both are equal; a reversed range gives max+1..min as in Unity.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return _rng.Next(min, max);
            return _rng.Next(max + 1, min + 1);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do
                {
                    p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (p.sqrMagnitude > 1f);
                return p;
            }
        }
    }
}
