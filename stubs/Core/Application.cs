// Stand-in for the Unity engine: Application.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string path;

		/// <summary>By default a folder under the user's local application data; the host may point it elsewhere. As in Unity, it exists.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(path ?? (path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CarGame"))); return path; }
			internal set { path = value; }
		}
	}
}
