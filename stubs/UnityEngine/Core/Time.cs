// Stand-in for UnityEngine's Time (engine not available here): advances only by the loop's fixed frame step, never by the wall clock.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal const double Step = 0.02;
		internal static double now, fixedNow, unscaledNow;
		internal static bool inFixed;
		internal static int frameCount;
		static float frameDelta, scale = 1f;

		internal static void BeginFrame ()
		{
			frameCount++;
			unscaledNow = frameCount * Step;
			frameDelta = (float)(Step * scale);
			now += Step * scale;
		}

		// Game time; inside FixedUpdate the fixed clock, as in the engine.
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }

		public static float timeScale {
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime { get; } = 0.02f;

		// Unscaled time since start, in frame steps.
		public static float realtimeSinceStartup { get { return (float)unscaledNow; } }

		internal static float unscaledTime { get { return (float)unscaledNow; } }
		internal static float unscaledDeltaTime { get { return frameCount > 0 ? (float)Step : 0f; } }
	}
}
