// Stand-in for the Unity engine: SceneManager; scenes are the builders the host registered.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		/// <summary>Completes at the start of the next frame.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!Engine.scenes.ContainsKey(sceneName))
				throw new ArgumentException("Scene '" + sceneName + "' is not registered (EngineHost.RegisterScene)");
			Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}
	}
}
