/*
 * Builds a directed road graph in Awake and answers path queries over it. Debug and trigger
 * objects are discarded, and each TrafficRoad is cached and matched with extra lanes. Road
 * endpoints within maxMergeDistance are merged into shared TrafficNode objects, and roads that
 * face the wrong way against their paired lane are flipped. findPath projects two world points
 * onto the nearest road segments, runs A* between nodes, and turns the node chain into
 * TrafficPathElem entries. A* keeps g, f and cameFrom on the nodes themselves, so two searches
 * must not interleave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrafficManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the static findNearestNode(Vector3) reads it, so it fails if called before
	/// this manager wakes.
	/// </summary>
	public static TrafficManager Singleton;

	public List<TrafficNode> nodes = new List<TrafficNode>();
	public List<TrafficRoad> roads = new List<TrafficRoad>();
	/// <summary>
	/// Radius within which a road endpoint joins an existing node instead of creating one;
	/// registerRoad squares it to compare with squared distances.
	/// </summary>
	public float maxMergeDistance = 40;
	public GameObject pfb_arrow;
	public Material matTranspGreen;
	public Material matTranspBlue;

	void Awake()
	{
		Singleton = this;
		generateNodes();
	}

	/// <summary>
	/// Returns null if either point is near no road or A* finds no node chain. The first element
	/// starts at the hit segment of a's road, and every later element has startEdge -1 and runs to
	/// its road's edge count.
	/// </summary>
	internal TrafficPath findPath(Vector3 a, Vector3 b)
	{
		Vector3 hitA = Vector3.zero;
		Vector3 hitB = Vector3.zero;
		TrafficRoad aHitEdge = null;
		TrafficRoad bHitEdge = null;
		int aEdgeIndex = 0;
		int bEdgeIndex = 0;
		// These limits are compared with squared distances, so a point more than about 31.6 units
		// from every segment finds no road.
		float aDist = 1000;
		float bDist = 1000;
		bool bIntersectA = findEdgePoint(a, ref hitA, ref aHitEdge, ref aEdgeIndex, ref aDist);
		if(aHitEdge == null) return null;
		bool bIntersectB = findEdgePoint(b, ref hitB, ref bHitEdge, ref bEdgeIndex, ref bDist);
		if(bHitEdge == null) return null;

		TrafficPath path = new TrafficPath();
		// Searches from the exit node (nodeB) of a's road to the entry node (nodeA) of b's road,
		// because A* only follows roads away from their nodeA.
		List<TrafficNode> ret = search(aHitEdge.nodeB, bHitEdge.nodeA);
		if(ret == null) return null;

		TrafficPathElem e0 = new TrafficPathElem();
		e0.tr = aHitEdge;
		e0.startEdge = aEdgeIndex;
		e0.endEdge = e0.tr.getEdgesCount();
		path.elems.Add(e0);
		for(int i = 1 ; i < ret.Count ; i++)
		{
			TrafficNode prev = ret[i-1];
			TrafficNode cur = ret[i];
			// A* only stepped along roads whose nodeA was the current node, so each consecutive
			// pair came from such a road.
			TrafficRoad road = prev.findRoadTo_RespectDirections(cur);

			TrafficPathElem eN = new TrafficPathElem();
			eN.startEdge = -1;
			eN.tr = road;
			eN.endEdge = eN.tr.getEdgesCount();
			path.elems.Add(eN);
		}
		// The last element, b's road, still runs to its end, not just to the hit point on it.
		TrafficPathElem eB = new TrafficPathElem();
		eB.startEdge = -1;
		eB.tr = bHitEdge;
		eB.endEdge = eB.tr.getEdgesCount();
		path.elems.Add(eB);
		path.drawPath(Color.red, 3f);
		return path;
	}

	void Start()
	{
	}

	/// <summary>
	/// Linear scan by squared distance to each node's transform position, not its pos field;
	/// returns null when there are no nodes.
	/// </summary>
	public static TrafficNode findNearestNode(Vector3 p)
	{
		float minDist = float.MaxValue;
		TrafficNode ret = null;
		for(int i = 0 ; i < Singleton.nodes.Count ; i++)
		{
			TrafficNode n = Singleton.nodes[i];
			Vector3 r = n.transform.position - p;
			float d = r.sqrMagnitude;
			if(d < minDist)
			{
				minDist = d;
				ret = n;
			}
		}
		return ret;
	}

	/// <summary>
	/// Ties keep the earliest node. Returns null for an empty list or when every f is
	/// float.MaxValue.
	/// </summary>
	public TrafficNode findLowestF(List<TrafficNode> nodes)
	{
		float lowestF = float.MaxValue;
		TrafficNode lowestNode = null;
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			TrafficNode tn = nodes[i];
			if(tn.f < lowestF)
			{
				lowestF = tn.f;
				lowestNode = tn;
			}
		}
		return lowestNode;
	}

	/// <summary>
	/// Snaps both world points to their nearest nodes first, so this also depends on Singleton.
	/// </summary>
	public List<TrafficNode> search(Vector3 f, Vector3 t)
	{
		TrafficNode start = findNearestNode(f);
		TrafficNode end = findNearestNode(t);
		return search(start, end);
	}

	// A*

	public float heuristic_cost_estimate(TrafficNode a, TrafficNode b)
	{
		Vector3 r = a.transform.position - b.transform.position;
		return r.magnitude;
	}

	public float dist_between(TrafficNode a, TrafficNode b)
	{
		Vector3 r = a.transform.position - b.transform.position;
		return r.magnitude;
	}

	/// <summary>
	/// Returns the node chain from start to goal, both included, or null if either end is missing,
	/// has no roads, or is unreachable. The open and closed sets are lists, so membership checks
	/// and removal are linear scans.
	/// </summary>
	public List<TrafficNode> search(TrafficNode start, TrafficNode goal)
	{
		if(start == null)
		{
			return null;
		}
		if(goal == null)
		{
			return null;
		}		
		if(start.roads.Count == 0)
		{
			return null;
		}
		if(goal.roads.Count == 0)
		{
			return null;
		}

		List<TrafficNode> closedSet = new List<TrafficNode>(64); // The set of nodes already evaluated.
		List<TrafficNode> openSet = new List<TrafficNode>(64); // The set of tentative nodes to be evaluated, initially containing the start node
		openSet.Add(start);
		// Clears scores and links left on the nodes by an earlier search.
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			TrafficNode tn = nodes[i];
			tn.g = float.MaxValue;
			tn.cameFrom = null;
		}
		start.g = 0; // Cost from start along best known path.
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			TrafficNode tn = nodes[i];
			tn.f = float.MaxValue;
		}
		start.f = heuristic_cost_estimate(start, goal);  // Estimated total cost from start to goal through y.

		while(openSet.Count != 0)
		{
			TrafficNode current = findLowestF(openSet);
			// The goal is tested when it is picked rather than when it is discovered, so the chain
			// returned has the lowest g found.
			if(current == goal)
			{
				return reconstruct_path(current);
			}
			openSet.Remove(current);
			closedSet.Add(current);
			for(int i = 0 ; i < current.roads.Count ; i++)
			{
				TrafficRoad road = current.roads[i];
				if(road.nodeA != current) continue; // the association goes both ways. Only process that where it is R->Node
				TrafficNode neighbor = road.getOtherNode(current);
				if(closedSet.IndexOf(neighbor) != -1) continue; //Ignore the neighbor which is already evaluated.
				float tentative_g_score = current.g + dist_between(current, neighbor); // length of this.road(from, neighbor)
				// A newly discovered node falls through to get its scores recorded. A node already
				// open is updated only if the new g is strictly lower.
				if(openSet.IndexOf(neighbor) == -1) // Discover a new node
				{
					openSet.Add(neighbor);
				}
				else if(tentative_g_score >= neighbor.g) // This is not a better path.
				{
					continue;
				}
				// This path is the best until now. Record it!
				neighbor.cameFrom = current;
				neighbor.g = tentative_g_score;
				neighbor.f = neighbor.g + heuristic_cost_estimate(neighbor, goal);
			}
		}
		return null; // failure no path could be found
	}

	/// <summary>
	/// Follows cameFrom back from the goal, inserting at the front each step, so the list runs from
	/// start to goal. search clears every cameFrom first, so the walk stops at start.
	/// </summary>
	public List<TrafficNode> reconstruct_path(TrafficNode node)
	{
		List<TrafficNode> total_path = new List<TrafficNode>(64);
		total_path.Add(node);
		TrafficNode current = node;
		while(current.cameFrom != null)
		{
			current = current.cameFrom;
			total_path.Insert(0, current);
		}
		return total_path;
	}

	internal TrafficRoad getRandomRoad()
	{
		if(roads.Count == 0) return null;
		// The integer upper bound is exclusive, so idx runs from 0 to Count - 1.
		int idx = UnityEngine.Random.RandomRange(0, roads.Count);
		return roads[idx];
	}

	void Update()
	{
	}

	static void getSingleton()
	{
		Singleton = (TrafficManager)GameObject.FindObjectOfType(typeof(TrafficManager));
	}

	void generateNodes()
	{
		// Debug markers and old triggers are destroyed immediately rather than at frame end, so
		// they are gone before setupNodeTriggers runs at the end.
		TrafficDebugEntity[] dbgEnts = GameObject.FindObjectsOfType<TrafficDebugEntity>();
		for(int i = 0 ; i < dbgEnts.Length ; i++)
		{
			TrafficDebugEntity tr = dbgEnts[i];
			tr.gameObject.active = false;
			UnityEngine.Object.DestroyImmediate(tr.gameObject);
		}
		TrafficTrigger[] trigs = GameObject.FindObjectsOfType<TrafficTrigger>();
		for(int i = 0 ; i < trigs.Length ; i++)
		{
			TrafficTrigger tr = trigs[i];
			tr.gameObject.active = false;
			UnityEngine.Object.DestroyImmediate(tr.gameObject);
		}
		TrafficRoad[] arr = GameObject.FindObjectsOfType<TrafficRoad>();
		TrafficExtraLane[] extraLanes = GameObject.FindObjectsOfType<TrafficExtraLane>();
		// Lanes must cache their Polyline before roads try to match them, since a lane's ends are
		// read through pl.
		for(int i = 0 ; i < extraLanes.Length ; i++)
		{
			TrafficExtraLane lane = extraLanes[i];
			lane.cacheRef();
		}
		List<TrafficExtraLane> lanesToProcess = new List<TrafficExtraLane>(extraLanes);
		roads.Clear();
		for(int i = 0 ; i < arr.Length ; i++)
		{
			TrafficRoad tr = arr[i];
			tr.cacheRef();
			// Passed by ref, so every road's tryMatchLane works on, and may change, the same
			// shared list.
			tr.tryMatchLane(ref lanesToProcess);
			// roadIndex equals the road's position in roads.
			tr.roadIndex = i;
			roads.Add(tr);
		}

		// kill nodes
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			if(nodes[i] != null)
			{
				DestroyImmediate(nodes[i].gameObject);
			}
		}
		nodes.Clear();

		for(int i = 0 ; i < roads.Count ; i++)
		{
			TrafficRoad tr = roads[i];
			tr.gameObject.name = "Road" + i;
			tr.transform.SetParent(transform);

			// Road order matters: each endpoint joins the nearest existing node within range, and
			// that node's position shifts as endpoints join.
			registerRoad(tr, tr.a, true);
			registerRoad(tr, tr.b, false);
			tr.calcEdgeLens();
		}
		for(int i = 0 ; i < roads.Count ; i++)
		{
			TrafficRoad tr = roads[i];
			
			// The road is reversed when the direction from its start toward the midpoint between
			// the two lane starts, crossed with its start direction, points downward. Example: a
			// midpoint direction of (1,0,0) and r0Dir of (0,0,1) give a cross product of (0,-1,0),
			// so the road is reversed.
			if(tr.bAllowAutoCorrect == false) continue;

			TrafficRoad other = tr.findOtherLaneSimple();
			TrafficNode commonNode = tr.nodeA;
			Vector3 r0 = Vector3.zero;
			Vector3 m0 = Vector3.zero;
			Vector3 r0Dir = Vector3.zero;
			Vector3 m0Dir = Vector3.zero;
			r0 = tr.a;
			r0Dir = tr.aDir;

			// Takes whichever end of the other lane belongs to the shared node.
			if(other.nodeA == commonNode)
			{
				m0 = other.a;
				m0Dir = other.aDir;
			} else
			{
				m0 = other.b;
				m0Dir = other.bDir;
			}
			// mid point of lane, lane is m0->r0,  common node is r0
			Vector3 midA = (m0 + r0) * 0.5f;
			Vector3 midDirN = (midA - r0);
			// Flattening to the ground plane makes the sign of cross.y depend only on the
			// horizontal layout.
			midDirN.y = 0;
			midDirN.Normalize();
			Vector3 cross = Vector3.Cross(midDirN, r0Dir);
			Vector3 roadDir0 = tr.getEdgeDirectionWorld(0);

			if(cross.y < 0)
			{
				roadDir0 *= -1;
				tr.reverseRoad();
			}
		}

		// Each later step runs as a separate pass over all nodes, so every node has finished one
		// step before any node starts the next.
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			nodes[i].calcCenter();
			IconUtil.DrawIcon(nodes[i].gameObject, 0);
		}

		for(int i = 0 ; i < nodes.Count ; i++)
		{
			nodes[i].sortRoads();
		}
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			nodes[i].snapEndpoints();
		}
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			TrafficNode tn = nodes[i];
			tn.setupNodeTriggers();
		}
	}

	/// <summary>
	/// Example: a=(0,0,0), b=(10,0,0), v=(5,3,0) passes both dot tests, and |ab x av| / |ab| = 30 /
	/// 10 = 3. For a zero-length segment the first dot product is 0, so it returns before any
	/// division.
	/// </summary>
	public static float distanceToSegment(Vector3 v, Vector3 a, Vector3 b)
	{
		// Return minimum distance between line segment ab and point v
		Vector3 ab = b - a;
		Vector3 av = v - a;

		if(Vector3.Dot(av, ab) <= 0.0f)           // Point is lagging behind start of the segment, so perpendicular distance is not viable.
			return av.magnitude;         // Use distance to start of segment instead.

		Vector3 bv = v - b;

		if(Vector3.Dot(bv, ab) >= 0.0f)          // Point is advanced past the end of the segment, so perpendicular distance is not viable.
			return bv.magnitude;         // Use distance to end of the segment instead.

		// Otherwise use perpendicular distance to segment
		return (Vector3.Cross(ab, av)).magnitude / ab.magnitude;
	}

	/// <summary>
	/// Uses a fixed squared-length epsilon of 0.001 and discards the parameter.
	/// </summary>
	public static void myFindNearestPointOnLineSegment(Vector3 from, Vector3 to, Vector3 pt, out Vector3 nearest)
	{
		Vector3 L = to - from;
		float t;
		FindNearestPointOnLineSegment(from, L, pt, false, 0.001f, out nearest, out t);
	}

	/// <summary>
	/// t = dot(L, B - A) / |L|^2, clamped to [0,1] for a segment. Example: A=0, L=(10,0,0),
	/// B=(12,5,0) gives t=1.2, clamped to 1, nearest (10,0,0). Degenerate L returns A with
	/// parameter 0.
	/// </summary>
	public static void FindNearestPointOnLineSegment(Vector3 A, Vector3 L, Vector3 B, bool infinite_line, float epsilon_squared,
		out Vector3 nearestPoint, out float parameter)
	{
		float len_squared = L.sqrMagnitude;
		if(len_squared < epsilon_squared)
		{
			nearestPoint = A;
			parameter = 0;
			return;
		}
		Vector3 V = B - A;
		parameter = Vector3.Dot(L, V) / len_squared;
		if(!infinite_line)
		{
			parameter = Mathf.Max(0f, Mathf.Min(1f, parameter));
		}
		nearestPoint = A + parameter * L;
	}

	/// <summary>
	/// bestDist is both the squared-distance cutoff and an output, and it is lowered as closer
	/// segments are found. hitEdgeIndex is the index of the segment's first point, and ties keep
	/// the earlier road and segment. On failure it returns false and leaves hit, hitEdge and
	/// hitEdgeIndex unchanged.
	/// </summary>
	public bool findEdgePoint(Vector3 fromWorld, ref Vector3 hit, ref TrafficRoad hitEdge, ref int hitEdgeIndex, ref float bestDist)
	{
		Vector3 nearestPointSoFar = Vector3.zero;
		TrafficRoad hitRoadSoFar = null;
		int hitEdgeIndexSoFar = -1;
		for(int ri = 0 ; ri < roads.Count ; ri++)
		{
			TrafficRoad tr = roads[ri];
			for(int i = 1 ; i < tr.getPointsCount() ; i++)
			{
				Vector3 from = tr.getPointWorld(i - 1);
				Vector3 to = tr.getPointWorld(i);
				Vector3 nearestPoint;
				myFindNearestPointOnLineSegment(from, to, fromWorld, out nearestPoint);
				float dist = (nearestPoint - fromWorld).sqrMagnitude;

				if(dist < bestDist)
				{
					hitRoadSoFar = tr;
					bestDist = dist;
					nearestPointSoFar = nearestPoint;
					hitEdgeIndexSoFar = i - 1;
				}
			}		
		}
		if(hitRoadSoFar != null)
		{
			hit = nearestPointSoFar;
			hitEdge = hitRoadSoFar;
			hitEdgeIndex = hitEdgeIndexSoFar;
			return true;
		}
		return false;
	}

	void setAllRoadsPolyLinesYTo(float yWorld)
	{
		for(int i = 0 ; i < roads.Count ; i++)
		{
			TrafficRoad tr = roads[i];
			tr.setAllRoadsPolyLinesYToWorld(yWorld);
		}
	}
	/// <summary>
	/// Uses the node's pos field, not its transform, and accepts only nodes strictly within
	/// maxDist. A null result tells registerRoad to create a node.
	/// </summary>
	TrafficNode findNearestNode(Vector3 v, float maxDist)
	{
		float minDist = maxDist * maxDist;
		TrafficNode minNode = null;
		for(int i = 0 ; i < nodes.Count ; i++)
		{
			TrafficNode n = nodes[i];
			Vector3 r = n.pos - v;
			float d = r.sqrMagnitude;
			if(d < minDist)
			{
				minDist = d;
				minNode = n;
			}
		}
		return minNode;
	}
	void registerRoad(TrafficRoad r, Vector3 v, bool bIsA)
	{
		TrafficNode node = findNearestNode(v, maxMergeDistance);
		if(node == null)
		{
			// The name uses the count before adding, so nodes are named TrafficNode0, TrafficNode1
			// and so on.
			GameObject go = new GameObject("TrafficNode"+nodes.Count);
			node = go.AddComponent<TrafficNode>();
			node.pos = v;
			node.transform.SetParent(transform);

			nodes.Add(node);
		} else
		{
			// Moves halfway toward each new endpoint, so later endpoints weigh more. Example:
			// (0,0,0) with (4,0,0) gives (2,0,0); adding (8,0,0) then gives (5,0,0).
			node.pos = Vector3.Lerp(node.pos, v, 0.5f);
		}
		// A node lists roads both entering and leaving it, and search filters them by nodeA. A
		// road whose two ends merge into one node is listed twice.
		node.roads.Add(r);

		if(bIsA)
			r.nodeA = node;
		else
			r.nodeB = node;
	}
	void centerizePolylines()
	{
		for(int i = 0 ; i < roads.Count ; i++)
		{
			roads[i].pl.centerize();
		}
	}
}
