// Stand-in for the Unity engine: the seeded random number generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed;
		static uint s0;
		static uint s1;
		static uint s2;
		static uint s3;

		static Random()
		{
			InitState(0);
		}

		public static void InitState(int seed)
		{
			currentSeed = seed;
			// Spread the seed over the four words of the xorshift128 state.
			uint z = (uint)seed;
			s0 = Mix(ref z);
			s1 = Mix(ref z);
			s2 = Mix(ref z);
			s3 = Mix(ref z);
			if ((s0 | s1 | s2 | s3) == 0)
			{
				s0 = 1;
			}
		}

		static uint Mix(ref uint z)
		{
			z += 0x9E3779B9u;
			uint v = z;
			v = (v ^ (v >> 16)) * 0x85EBCA6Bu;
			v = (v ^ (v >> 13)) * 0xC2B2AE35u;
			return v ^ (v >> 16);
		}

		[Obsolete("Use Random.InitState to set the seed.")]
		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (Next() & 0x7FFFFF) / (float)0x7FFFFF; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// max is excluded; when max <= min, min is returned.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return (int)(min + (long)(Next() % (ulong)((long)max - min)));
		}
	}
}
