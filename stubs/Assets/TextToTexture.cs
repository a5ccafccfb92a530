// Stand-in for an outside asset that can't be had: TextToTexture / AddTextToTexture (drawing glyphs is rendering).
using UnityEngine;

public class TextToTexture : MonoBehaviour { }

public class AddTextToTexture : MonoBehaviour
{
	public static AddTextToTexture Singleton;

	void Awake() { Singleton = this; }

	// The material gets a blank texture named after the text.
	public void CreateAndAddTextToTexture(Material m, string text)
	{
		if (m == null) return;
		var t = new Texture2D(256, 64);
		t.name = text;
		m.mainTexture = t;
	}
}
