// Stand-in for the engine's maths (engine not available here): UnityEngine.Random, seeded from EngineHost.RandomSeed.
namespace UnityEngine
{
	public static class Random
	{
		static global::System.Random rng;

		static global::System.Random Rng { get { if (rng == null) rng = new global::System.Random(EngineHost.RandomSeed); return rng; } }

		// 0..1, both ends included, as in Unity.
		public static float value { get { return (float)(Rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

		// Float range includes max.
		public static float Range (float min, float max)
		{
			double r = min + ((double)max - min) * value;
			double lo = min < max ? min : max, hi = min < max ? max : min;
			return (float)(r < lo ? lo : r > hi ? hi : r);
		}

		// Int range excludes max (min when they are equal; with min > max the result lies in (max, min]).
		public static int Range (int min, int max)
		{
			if (min == max) return min;
			if (min < max) return Rng.Next(min, max);
			return max + 1 + Rng.Next(0, min - max);
		}
	}
}
