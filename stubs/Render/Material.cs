// Stand-in for the Unity engine: Material (holds its properties, draws nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader sh;
		Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader shader) { name = ""; sh = shader; }

		public Shader shader { get { return sh; } set { sh = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { set { SetTexture("_MainTex", value); } }

		public void SetColor(string name, Color value) { props[name] = value; }
		// Unset colours read white, the default of Unity's shaders' _Color.
		public Color GetColor(string name) { return props.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
		public void SetTexture(string name, Texture value) { props[name] = value; }

		protected override void OnCloned() { props = new Dictionary<string, object>(props); }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> cache = new Dictionary<string, Shader>();

		/// <summary>
		/// Never null here, while Unity returns null for an unknown name.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!cache.TryGetValue(name, out Shader s) || s == null) {
				s = new Shader();
				s.name = name;
				cache[name] = s;
			}
			return s;
		}
	}
}
