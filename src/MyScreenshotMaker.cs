/*
 * Renders the main camera into offscreen textures at fixed screenshot sizes and saves each one as
 * a PNG under a screenshots folder. TakeHiResShot only sets a flag. The next Update clears the
 * flag and starts the coroutine, so several calls within one frame give a single run. The
 * coroutine renders one size per frame, yielding between them, and restores the camera's previous
 * target texture at the end.
 */
using System.Collections;
using System;
using UnityEngine;

struct scrDef {
	public scrDef ( int wi, int hi, scrOr nor, string nname ) {
		w = wi;
		h = hi;
		or = nor;
		name = nname;
	}

	public string name;
	public int w;
	public int h;
	public scrOr or;
}

public class MyScreenshotMaker : MonoBehaviour {

	bool takeHiResShot;

	scrDef[] types = new scrDef[] {
		
		new scrDef ( 1242, 2208, scrOr.Portrait, "5.5 inch_" ),
		new scrDef ( 2208, 1242, scrOr.Landscape, "5.5 inch_" ),

		new scrDef ( 2048, 2732, scrOr.Portrait, "12.9 inch_" ),
		new scrDef ( 2732, 2048, scrOr.Landscape, "12.9 inch_" ),
	};

	private string ScreenShotName(scrDef d, int width, int height, string mode) {
		// For example, the first entry gives screenshots/screen_hi_Portrait-5.5 inch_1242x2208_
		// followed by a timestamp. Because the timestamp has one-second resolution, runs within
		// the same second share names.
		return string.Format( "screenshots/screen_" + mode + "_" + d.or.ToString() + "-" + d.name + "{0}x{1}_{2}.png",
			width, height,
			System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	private string ScreenShotNameSimple ( int width, int height, string pre = "simple" ) {
		return string.Format( "screenshots/screen_" + pre + "_{0}x{1}_{2}.png",
			width, height,
			System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")
		);
	}

	public void TakeHiResShot() {
		takeHiResShot = true;
	}

	void Start() {
	}

	void Update() {
		if (takeHiResShot) {
			takeHiResShot = false;
			StartCoroutine(TakeScreenshoot());
		}
	}

	IEnumerator TakeScreenshootSingle () {

		yield return null;
	}

	public static void convertScreenshot ( string filePath, int w, int h, string on ) {
	}

	IEnumerator TakeScreenshoot () {
		Camera cam = Camera.main;
		RenderTexture oldTarget = cam.targetTexture;
		foreach (scrDef d in types) {
			// The 24 is the depth buffer bit count.
			RenderTexture rt = new RenderTexture(d.w, d.h, 24);
			cam.targetTexture = rt;
			cam.Render();
			// ReadPixels copies from the active render texture, so rt must be made active first
			// and is unset right after.
			RenderTexture.active = rt;
			Texture2D screenShot = new Texture2D(d.w, d.h);
			screenShot.ReadPixels(new Rect(0, 0, d.w, d.h), 0, 0);
			RenderTexture.active = null;
			// This call leaves an existing folder untouched, so repeating it on each pass is
			// harmless.
			System.IO.Directory.CreateDirectory("screenshots");
			System.IO.File.WriteAllBytes(ScreenShotName(d, d.w, d.h, "hi"), screenShot.EncodeToPNG());

			yield return null;
		}
		cam.targetTexture = oldTarget;
	}

}
