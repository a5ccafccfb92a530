// Stand-in for the Unity engine: what the host (example/, tests/) calls to play the engine's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>The builder creates the scene's content; Awake waits until it returns.</summary>
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		/// <summary>Destroys every object (scene and assets), clears pending loads, coroutines, input and Time.</summary>
		public static void Reset() { Engine.reset(); }

		public static void SetPersistentDataPath(string dir) { Application.persistentDataPath = dir; }

		/// <summary>Loads, Start, FixedUpdate and the trigger check, Update, coroutines, LateUpdate, destroys, input edges.</summary>
		public static void Frame() { Engine.frame(); }

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Engine.frame();
		}

		/// <summary>go and its children become a prefab asset: no scene, no messages, not found by Find*, not unloaded.</summary>
		public static void MarkAsset(GameObject go) { go.assetRoot = true; }

		/// <summary>GetKeyDown is true on the first frame held.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (!held)
				Input.held.Remove(key);
			else if (Input.held.Add(key))
				Input.down.Add(key);
		}

		public static Vector3 mousePosition { get { return Input.mousePosition; } set { Input.mousePosition = value; } }

		/// <summary>Live scene objects, active or not, in creation order.</summary>
		public static List<GameObject> SceneObjects() { return Engine.objects.FindAll(go => !go.isAsset); }
	}
}
