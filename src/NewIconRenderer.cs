/*
 * Captures the whole screen into a texture when the inspector button is pressed, and saves it as a
 * PNG under a screenshots folder with a timestamped name. It can optionally turn pixels close to a
 * chosen background colour transparent first. The capture runs as a coroutine so it can wait
 * frames before reading the screen. The transparency pass records how many pixels it cleared in
 * stat_backgroundPixels.
 */
using System;
using System.Collections;
using UnityEngine;


public class NewIconRenderer : MonoBehaviour
{
  public int test;
  public Texture2D screenShot;
  public bool bTransparency;
  public int stat_backgroundPixels;
  [InspectorButton("fRenderIcon")]
  public bool RenderIcon;
  public Texture2D background;
  public Color targetBackgroundColor = Color.red;

  private void fRenderIcon() {
      // The coroutine is started by its name as a string, so renaming TakeScreenshootSingle makes
      // this call fail at runtime.
      StartCoroutine("TakeScreenshootSingle");
  }

  private float sq(float f)
  {
    return f * f;
  }

  private float ColorDistance(Color a, Color b) {
    return Mathf.Sqrt( sq(a.r - b.r) + sq(a.g - b.g) + sq(a.b - b.b) + sq(a.a - b.a) );
  }

  private IEnumerator TakeScreenshootSingle()
  {

    yield return null;

    yield return null;

    int width = Screen.width;
    int height = Screen.height;
    screenShot = new Texture2D(width, height);
    screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
    screenShot.Apply();

    if (bTransparency) {
      // Pixels close to the camera's background colour become clear.
      stat_backgroundPixels = 0;
      Color[] pixels = screenShot.GetPixels();
      for (int i = 0; i < pixels.Length; i++) {
        // The threshold uses RGBA distance, so an opaque pixel (0.95, 0, 0) lies 0.05 from pure
        // red and is cleared.
        if (ColorDistance(pixels[i], targetBackgroundColor) < 0.1f) {
          pixels[i] = Color.clear;
          stat_backgroundPixels++;
        }
      }
      screenShot.SetPixels(pixels);
      screenShot.Apply();
    }

    string filename = ScreenShotName(width, height, "icon");
    System.IO.Directory.CreateDirectory("screenshots");
    System.IO.File.WriteAllBytes(filename, screenShot.EncodeToPNG());
  }

  private string ScreenShotName(int width, int height, string mode) {
        return string.Format("screenshots/screen_" + mode + "_{0}x{1}_{2}.png", width, height, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }
  

  // Use this for initialization 
  private void Start()
  {
    
  }

  // Update is called once per frame
  private void Update()
  {
    
  }
}
