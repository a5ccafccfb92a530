using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A line through points kept in this object's space; the start and end directions point from
/// the first and the last point into the line.
/// </summary>
public class Polyline : MonoBehaviour
{
	public List<Vector3> points = new List<Vector3>();

	public int getPointsCount()
	{
		return points.Count;
	}

	public Vector3 getPointWorld(int i)
	{
		return transform.TransformPoint(points[i]);
	}

	public void setPointWorld(int i, Vector3 v)
	{
		points[i] = transform.InverseTransformPoint(v);
	}

	public Vector3 getStartWorld()
	{
		return getPointWorld(0);
	}

	public void setStartWorld(Vector3 v)
	{
		setPointWorld(0, v);
	}

	public Vector3 getEndWorld()
	{
		return getPointWorld(points.Count - 1);
	}

	public void setEndWorld(Vector3 v)
	{
		setPointWorld(points.Count - 1, v);
	}

	public Vector3 getStartDirWorld()
	{
		return (getPointWorld(1) - getPointWorld(0)).normalized;
	}

	public Vector3 getEndDirWorld()
	{
		return (getPointWorld(points.Count - 2) - getPointWorld(points.Count - 1)).normalized;
	}

	/// <summary>
	/// Moves the object to the mean of the points; the points keep their world positions.
	/// </summary>
	public void centerize()
	{
		List<Vector3> world = new List<Vector3>();
		Vector3 center = Vector3.zero;
		for(int i = 0 ; i < points.Count ; i++)
		{
			world.Add(getPointWorld(i));
			center += world[i];
		}
		transform.position = center / points.Count;
		for(int i = 0 ; i < points.Count ; i++)
		{
			setPointWorld(i, world[i]);
		}
	}
}
