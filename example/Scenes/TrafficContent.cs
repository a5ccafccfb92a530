using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// City's traffic: a crossing at the origin whose north and east arms meet again at a corner node
/// (50, 50); its west arm ends plainly, and its south arm is a one-way lane out to a plain end that
/// no road leaves. Lanes keep to the right, 2 off the street's middle, and end 2 before a
/// junction's middle. Two traffic cars start on lanes that lead into the crossing.
/// </summary>
public static class TrafficContent
{
	public static void addTraffic()
	{
		car("TrafficCar1", new Vector3(-40, 0, -2), Vector3.right);
		car("TrafficCar2", new Vector3(-2, 0, 30), Vector3.back);
		TrafficManager tm = obj("TrafficManager").AddComponent<TrafficManager>();
		tm.pfb_arrow = prefab(primitive(PrimitiveType.Cube, "Arrow", null, Vector3.zero));
		tm.matTranspGreen = material("TranspGreen", new Color(0, 1, 0, 0.5f));
		tm.matTranspBlue = material("TranspBlue", new Color(0, 0, 1, 0.5f));

		// Drawn 1 off the corner it shares with "East in": the crossing snaps both ends together.
		road("North out", 2, 3, 2, 48, 48, 48);
		road("North back", 48, 52, -2, 52, -2, 2);
		road("East in", 48, 48, 48, 2, 2, 2);
		road("East back", 2, -2, 52, -2, 52, 48);
		road("West in", -50, -2, -26, -2, -2, -2);
		road("West out", -2, 2, -26, 2, -50, 2);
		road("South out", -2, -2, -2, -26, -2, -50);
	}

	/// <summary>
	/// A lane through the points given as x, z pairs, driven from the first to the last.
	/// </summary>
	static void road(string name, params float[] xz)
	{
		GameObject g = obj(name);
		List<Vector3> points = g.AddComponent<Polyline>().points;
		for (int i = 0; i < xz.Length; i += 2)
			points.Add(new Vector3(xz[i], 0, xz[i + 1]));
		g.AddComponent<TrafficRoad>();
	}

	/// <summary>
	/// A traffic car facing along its lane; its Rigidbody and collider let the node triggers see it.
	/// </summary>
	static void car(string name, Vector3 position, Vector3 forward)
	{
		GameObject g = primitive(PrimitiveType.Cube, name, null, position, material("CarBody", Color.white));
		g.transform.forward = forward;
		g.AddComponent<Rigidbody>().isKinematic = true;
		g.AddComponent<TestCarExt>();
	}
}
