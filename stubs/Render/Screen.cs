// Stand-in for the Unity engine: Screen, Gizmos, QualitySettings (no display here).
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here; Unity reports the actual window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class QualitySettings
	{
		static int level = 5;
		public static string[] names { get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, 5); }
	}
}
