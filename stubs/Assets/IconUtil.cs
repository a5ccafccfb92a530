// Stand-in for an outside asset that can't be had: IconUtil (editor scene-view icons; nothing to do here).
using UnityEngine;

public static class IconUtil
{
	public static void DrawIcon(GameObject go, int idx) { }
}
