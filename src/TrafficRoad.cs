using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A one-way lane along its Polyline, driven from nodeA (at its first point) to nodeB (at its
/// last); aDir points from a into the road and bDir from b into the road.
/// </summary>
public class TrafficRoad : MonoBehaviour
{
	public Polyline pl;
	public TrafficNode nodeA;
	public TrafficNode nodeB;
	public TrafficExtraLane lane;
	public int roadIndex;
	public float tmpSortVal;
	public bool bAllowAutoCorrect = true;
	public List<float> edgeLens = new List<float>();
	public float lenSum;

	/// <summary>
	/// Must run before anything else reads the road, since it all goes through pl.
	/// </summary>
	public void cacheRef()
	{
		pl = GetComponent<Polyline>();
	}

	public Vector3 a { get { return pl.getStartWorld(); } set { pl.setStartWorld(value); } }
	public Vector3 b { get { return pl.getEndWorld(); } set { pl.setEndWorld(value); } }
	public Vector3 aDir { get { return pl.getStartDirWorld(); } }
	public Vector3 bDir { get { return pl.getEndDirWorld(); } }

	public TrafficNode getOtherNode(TrafficNode n)
	{
		if(n == nodeA) return nodeB;
		return nodeA;
	}

	public int getPointsCount()
	{
		return pl.getPointsCount();
	}

	/// <summary>
	/// Edge i runs from point i to point i+1.
	/// </summary>
	public int getEdgesCount()
	{
		return pl.getPointsCount() - 1;
	}

	public Vector3 getPointWorld(int i)
	{
		return pl.getPointWorld(i);
	}

	public Vector3 getEdgeDirectionWorld(int i)
	{
		return (getPointWorld(i + 1) - getPointWorld(i)).normalized;
	}

	public void calcEdgeLens()
	{
		edgeLens.Clear();
		lenSum = 0;
		for(int i = 0 ; i < getEdgesCount() ; i++)
		{
			float len = Vector3.Distance(getPointWorld(i), getPointWorld(i + 1));
			edgeLens.Add(len);
			lenSum += len;
		}
	}

	/// <summary>
	/// The point at distance along the road from a, with its edge and the fraction t along it;
	/// past the end gives b on the last edge with t 1. Needs calcEdgeLens.
	/// </summary>
	public Vector3 getPointForDistExt(float distance, ref int edge, ref float t)
	{
		for(int i = 0 ; i < edgeLens.Count ; i++)
		{
			if(distance < edgeLens[i])
			{
				edge = i;
				t = distance / edgeLens[i];
				return Vector3.Lerp(getPointWorld(i), getPointWorld(i + 1), t);
			}
			distance -= edgeLens[i];
		}
		edge = getEdgesCount() - 1;
		t = 1;
		return b;
	}

	/// <summary>
	/// Turns the driving direction around: the points run backwards and the nodes swap.
	/// </summary>
	public void reverseRoad()
	{
		pl.points.Reverse();
		TrafficNode n = nodeA;
		nodeA = nodeB;
		nodeB = n;
		calcEdgeLens();
	}

	/// <summary>
	/// The other road at nodeA whose end there lies nearest to a; null when nodeA has no other.
	/// </summary>
	public TrafficRoad findOtherLaneSimple()
	{
		float minDist = float.MaxValue;
		TrafficRoad ret = null;
		for(int i = 0 ; i < nodeA.roads.Count ; i++)
		{
			TrafficRoad r = nodeA.roads[i];
			if(r == this) continue;
			Vector3 end = r.nodeA == nodeA ? r.a : r.b;
			float d = (end - a).sqrMagnitude;
			if(d < minDist)
			{
				minDist = d;
				ret = r;
			}
		}
		return ret;
	}

	/// <summary>
	/// Takes the first lane whose both ends lie within 1 of this road out of lanes into lane.
	/// </summary>
	public void tryMatchLane(ref List<TrafficExtraLane> lanes)
	{
		for(int i = 0 ; i < lanes.Count ; i++)
		{
			TrafficExtraLane l = lanes[i];
			if(distanceTo(l.a) < 1 && distanceTo(l.b) < 1)
			{
				lane = l;
				lanes.RemoveAt(i);
				return;
			}
		}
	}

	float distanceTo(Vector3 v)
	{
		float minDist = float.MaxValue;
		for(int i = 0 ; i < getEdgesCount() ; i++)
		{
			minDist = Mathf.Min(minDist, TrafficManager.distanceToSegment(v, getPointWorld(i), getPointWorld(i + 1)));
		}
		return minDist;
	}

	public void setAllRoadsPolyLinesYToWorld(float yWorld)
	{
		for(int i = 0 ; i < getPointsCount() ; i++)
		{
			Vector3 p = getPointWorld(i);
			p.y = yWorld;
			pl.setPointWorld(i, p);
		}
	}
}
