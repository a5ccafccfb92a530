/*
 * Each toggle advances through white, red, green and yellow, so the first gives red and the fourth
 * wraps to white.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

public class CarLightColorsController : MonoBehaviour {

	Color[] colors = { Color.white, Color.red, Color.green, Color.yellow, };
    internal CarRenderer carRenderer;
	int curColor = 0;
	public void toggleColor() {
		curColor++;
		curColor %= colors.Length;
		carRenderer.setBackLightsColor(colors[curColor]);
	}
}
