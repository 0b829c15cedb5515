// Stands in for Unity's engine: Time (frames of 1/60 s, set by Host.Step).
namespace UnityEngine
{
	public static class Time
	{
		internal const float frame = 1f / 60f;
		internal static double now, unscaledNow, fixedNow;
		internal static bool inFixedStep;
		static float delta;
		public static float time => inFixedStep ? (float)fixedNow : (float)now;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
		public static float unscaledTime => (float)unscaledNow;
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => (float)unscaledNow;
		/// <summary>
		/// This is fixed at one 1/60 s frame and read-only, unlike Unity's settable fixedDeltaTime,
		/// which defaults to 0.02 s.
		/// </summary>
		public static float fixedDeltaTime => frame;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = frame; unscaledNow += frame;
			delta = frame * timeScale; now += delta;
		}
		internal static void Reset()
		{
			now = unscaledNow = fixedNow = 0; delta = unscaledDeltaTime = 0; frameCount = 0;
			timeScale = 1; inFixedStep = false;
		}
	}
}
