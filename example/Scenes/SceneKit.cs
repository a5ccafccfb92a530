using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for building scene content, as the editor would place it: objects, UI parts
/// wired to the methods a scene calls, placeholder art.
/// </summary>
public static class SceneKit
{
	public static GameObject obj(string name, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		return g;
	}

	public static GameObject obj(string name, Transform parent, Vector3 localPosition)
	{
		GameObject g = obj(name, parent);
		g.transform.localPosition = localPosition;
		return g;
	}

	public static GameObject uiObj(string name, Transform parent)
	{
		GameObject g = new GameObject(name, typeof(RectTransform));
		g.transform.SetParent(parent, false);
		return g;
	}

	public static Text text(string name, Transform parent, string value = "")
	{
		Text t = uiObj(name, parent).AddComponent<Text>();
		t.text = value;
		return t;
	}

	public static Image image(string name, Transform parent)
	{
		return uiObj(name, parent).AddComponent<Image>();
	}

	/// <summary>
	/// A button with an Image and a child Text showing label; a click calls target's method.
	/// </summary>
	public static Button button(string name, Transform parent, Object target, string method, string label = null, object argument = null)
	{
		GameObject g = uiObj(name, parent);
		g.AddComponent<Image>();
		Button b = g.AddComponent<Button>();
		if (target != null)
			b.onClick.AddPersistentListener(target, method, argument);
		if (label != null)
			text("Text", g.transform, label);
		return b;
	}

	/// <summary>
	/// Makes g a prefab asset: out of the scene, only a source for Instantiate.
	/// </summary>
	public static GameObject prefab(GameObject g)
	{
		EngineHost.MarkAsset(g);
		return g;
	}

	public static Material material(string name, Color color)
	{
		Material m = new Material(Shader.Find("Standard"));
		m.name = name;
		m.color = color;
		return m;
	}

	public static GameObject primitive(PrimitiveType type, string name, Transform parent, Vector3 localPosition, Material mat = null)
	{
		GameObject g = GameObject.CreatePrimitive(type);
		g.name = name;
		g.transform.SetParent(parent, false);
		g.transform.localPosition = localPosition;
		if (mat != null)
			g.GetComponent<MeshRenderer>().sharedMaterial = mat;
		return g;
	}

	/// <summary>
	/// Placeholder art: a texture of one colour.
	/// </summary>
	public static Texture2D texture(int width, int height, Color color)
	{
		Texture2D t = new Texture2D(width, height);
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
				t.SetPixel(x, y, color);
		t.Apply();
		return t;
	}
}
