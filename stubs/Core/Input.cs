// Stand-in for the Unity engine: Input, as the host sets it for the frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();   // cleared at the end of each frame

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public enum KeyCode
	{
		A = 97, C = 99, D = 100, S = 115, T = 116, U = 117, W = 119, Y = 121,
		F2 = 283, F3, F4, F5, F6, F7, F12 = 293,
		LeftShift = 304
	}
}
