// Stand-in for UnityEngine.Random (the engine can't be installed here): seedable xorshift128 generator,
// seeded anew from the clock each run, as the engine is. Not thread-safe beyond a simple lock.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly object s_Lock = new object();
        static uint s0, s1, s2, s3;

        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            lock (s_Lock)
            {
                // Expand the seed into four state words with a linear-congruential recurrence.
                s0 = (uint)seed;
                s1 = 1812433253u * s0 + 1u;
                s2 = 1812433253u * s1 + 1u;
                s3 = 1812433253u * s2 + 1u;
                if ((s0 | s1 | s2 | s3) == 0) s3 = 1u;
                for (int i = 0; i < 8; i++) NextUInt(); // mix small seeds
            }
        }

        static uint NextUInt()
        {
            lock (s_Lock)
            {
                uint t = s0 ^ (s0 << 11);
                s0 = s1; s1 = s2; s2 = s3;
                s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
                return s3;
            }
        }

        // Uniform in [0, 1], both ends inclusive.
        public static float value { get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFFu; } }

        // Inclusive of both min and max.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min inclusive, max exclusive; returns min when min == max (and (max, min] when min > max).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
            return (int)(min - (long)(NextUInt() % (ulong)((long)min - max)));
        }
    }
}
