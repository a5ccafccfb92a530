/*
 * Holds serializable car customisation data. MyColor stores the four channels of a UnityEngine
 * Color in plain fields, with implicit conversions both ways, so CarDef colour fields serialize
 * and can still be used directly as Colors.
 */
using UnityEngine;
using System;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

[Serializable]
public struct MyColor {
	public float r;
	public float g;
	public float b;
	public float a;

	public MyColor(Color c)
	{
        r = c.r;
		a = c.a;
        g = c.g;
        b = c.b;
	}

	public MyColor(float nr,  float ng, float nb, float na)
	{
        r = nr;
        g = ng;
        b = nb;
		a = na;
	}
	public static MyColor white = new MyColor(Color.white);
	public static MyColor black = new MyColor(Color.black);

	public static implicit operator Color(MyColor i)
	{
		Color c = new Color(i.r, i.g, i.b, i.a);
		return c;
	}

	public static implicit operator MyColor(Color i)
	{
		MyColor c = new MyColor(i.r, i.g, i.b, i.a);
		return c;
	}
}

[Serializable]
public class CarDef {
	public int carID = 0;
	public int spoilerMod = -1;
	public int vinylMod = -1;
	public int wheelsMod = 0;
	public MyColor windowsTint;
	public MyColor bodyColor;
	public MyColor spoilerColor;
	/// <summary>
	/// Vinyl defaults to black and the plate to white; the other colour fields start with all
	/// channels at 0, which is transparent black.
	/// </summary>
	public MyColor vinylColor = MyColor.black;
    public MyColor plateColor = MyColor.white;
    public string plateText;
}
