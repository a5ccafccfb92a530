// Stand-in for the Unity engine: Time. The host runs frames of a fixed step.
namespace UnityEngine
{
	public static class Time
	{
		internal const float step = 0.02f;

		/// <summary>The step times timeScale; the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; } = step;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
