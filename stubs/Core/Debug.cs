// Stand-in for the Unity engine: Debug. Messages go to standard output; drawing does nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
	}
}
