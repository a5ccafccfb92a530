// Stand-in for the Unity engine: Camera and Light (hold their settings, draw nothing).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
		public RenderTexture targetTexture;

		// No renderer exists: rendering draws nothing.
		public void Render() { }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
	}

	public class Light : Behaviour { }
}
