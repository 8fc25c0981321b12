// Stand-in for UnityEngine.Random: a seedable xorshift128 generator with Unity's ranges (int max exclusive, float max inclusive).
using System;

namespace UnityEngine
{
    public static class Random
    {
        public struct State
        {
            internal uint s0;
            internal uint s1;
            internal uint s2;
            internal uint s3;
        }

        private static State current = Seed(Environment.TickCount);

        public static State state
        {
            get { return current; }
            set { current = value; }
        }

        public static void InitState(int seed)
        {
            current = Seed(seed);
        }

        private static State Seed(int seed)
        {
            State s;
            s.s0 = (uint)seed;
            s.s1 = s.s0 * 1812433253u + 1u;
            s.s2 = s.s1 * 1812433253u + 1u;
            s.s3 = s.s2 * 1812433253u + 1u;
            return s;
        }

        private static uint NextUInt()
        {
            uint t = current.s0 ^ (current.s0 << 11);
            current.s0 = current.s1;
            current.s1 = current.s2;
            current.s2 = current.s3;
            current.s3 = current.s3 ^ (current.s3 >> 19) ^ t ^ (t >> 8);
            return current.s3;
        }

        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFFu; }
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (maxExclusive > minInclusive)
            {
                return (int)(minInclusive + NextUInt() % (uint)((long)maxExclusive - minInclusive));
            }
            return (int)(minInclusive - NextUInt() % (uint)((long)minInclusive - maxExclusive));
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.sqrMagnitude > 1f);
                return point;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 point;
                do
                {
                    point = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.sqrMagnitude > 1f);
                return point;
            }
        }
    }
}
