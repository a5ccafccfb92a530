/*
 * Moves an object along a network of traffic roads, where each road is a chain of points and
 * curEdge indexes the edge between two of them. warpToNearestRoad snaps the object onto the
 * closest edge, and setupDirection picks curDirection from its facing. moveTrafficObject then
 * walks it edge by edge toward node A or node B. When it runs off either end, switchLane picks a
 * road at that node through tryToTurn and warpToRoad. getApproaching applies the same sign rule to
 * find the node ahead, which the turn-listing and text helpers query.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficObject : MonoBehaviour 
{
	/// <summary>
	/// +1 when heading from node A toward node B, -1 the other way; every direction choice
	/// multiplies by it.
	/// </summary>
	public float curDirection;

	public TrafficRoad curRoad;
	/// <summary>
	/// Right after warpToRoad this is -1 or getEdgesCount(), one step outside the road's edges.
	/// </summary>
	public int curEdge;

	GameObject debugSphere;

	public TurnType preferredTurnType;

	public void warpToNearestRoad ()
	{
		Vector3 edgePoint = Vector3.zero;
		// These locals shadow the fields, so a failed search leaves the road, edge and position
		// unchanged.
		TrafficRoad curRoad = null;
		int curEdge = 0;
		float curDist = float.MaxValue;

		bool found = TrafficManager.Singleton.findEdgePoint (transform.position, ref edgePoint, ref curRoad, ref curEdge, ref curDist);

		if (!found)
		{ 
			return;
		}

		this.curRoad = curRoad;
		this.curEdge = curEdge;
		transform.position = edgePoint;
		setupDirection ();
	}

	internal void setRandomPrefferedTurn ()
	{
		// The integer overload excludes 3, so each of the three turns can be picked.
		switch(Random.RandomRange(0,3))
		{
			case 0:	setPrefferedTurn(TurnType.Left);
				break;
			case 1: setPrefferedTurn(TurnType.Right);
				break;
			case 2: setPrefferedTurn(TurnType.Straight);
				break;
		}

	}

	public void allocDebugSphere()
	{
		debugSphere = GameObject.CreatePrimitive (PrimitiveType.Sphere);
		debugSphere.transform.SetParent (transform);
		debugSphere.transform.localPosition = Vector3.zero;
		debugSphere.transform.localRotation = Quaternion.identity;
		debugSphere.transform.localScale = 0.2f * Vector3.one;
		MeshRenderer meshRenderer = debugSphere.GetComponent<MeshRenderer> ();
		if (meshRenderer != null)
		{
			Material mat = meshRenderer.material;
			mat.color = Color.red;
			meshRenderer.sharedMaterial = mat;
		}
	}

	void setupDirection()
	{
		Vector3 roadDir = curRoad.getEdgeDirectionWorld (curEdge);

		float d = Vector3.Dot (transform.forward, roadDir);

		// A perpendicular facing (dot of zero) counts as opposite and gives -1.
		if (d > 0.0f)
		{
			//same dir
			curDirection = 1.0f;
		} else
		{
			curDirection = -1.0f;
		}

		transform.up = Vector3.up;
		transform.forward = curDirection * roadDir;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public Vector3 getNodeAPos()
	{
		// The edges -1 and getEdgesCount() that warpToRoad sets read the road's end points.
		return curRoad.getPointWorld (Mathf.Max (curEdge, 0));
	}

	public Vector3 getNodeBPos()
	{
		return curRoad.getPointWorld (Mathf.Min (curEdge+1, curRoad.getEdgesCount ()));
	}

	public  bool tryToTurn(TrafficNode n, TurnType tt)
	{
		TrafficRoad res = null;

		switch (tt) 
		{
		case TurnType.Left:
			res = n.findOtherTurn (curRoad, transform.position);
			if(res != null)
			{
				this.warpToRoad(res, n);
				return true;
			}
			break;
		case TurnType.Right:
			res = n.findOtherRoadsAtPoint_RANDOM (curRoad, transform.position);
			if(res != null)
			{
				this.warpToRoad(res, n);
				return true;
			}
			break;
		case TurnType.Straight:
			res = n.findOtherRoadInFrontOf (curRoad, transform.position);
			if(res != null)
			{
				this.warpToRoad(res, n);
				return true;
			}
			break;
		}

		return false;
	}

	public void switchLane(TrafficNode n)
	{
		// The fallback order is preferred, Straight, Right, Left. If none finds a road, curRoad
		// and curEdge stay as they are, and the next move retries at the same node.
		if (tryToTurn (n, preferredTurnType)) 
		{
			return;
		}

		if (tryToTurn (n, TurnType.Straight)) 
		{
			return;
		}

		if (tryToTurn (n, TurnType.Right)) 
		{
			return;
		}

		if (tryToTurn (n, TurnType.Left)) 
		{
			return;
		}
	}

	void warpToRoad(TrafficRoad r, TrafficNode n)
	{
		this.curRoad = r;

		// Entering at node A places the object before edge 0, heading toward higher edges;
		// entering at node B places it past the last edge, heading down.
		if (r.nodeA == n)
		{
			curEdge = -1;
			transform.forward = r.aDir;
			curDirection = 1.0f;
		} else
		{
			curEdge = curRoad.getEdgesCount ();
			transform.forward = r.bDir;
			curDirection = -1.0f;
		}
	}

	public void moveTrafficObject(float fwd)
	{
		if (Mathf.Abs (fwd) < 0.00001f) 
		{
			return;
		}

		float dist = Mathf.Abs (fwd);

		float sgn_input = (fwd > 0.0f) ? (+1.0f) : (-1.0f);
		// Example: fwd 2 with curDirection 1 gives sgn_full -1, so dirEdge is 1 and the target is
		// the B end of the edge, the same node getApproaching reports.
		float sgn_full = -sgn_input * curDirection;

		int dirEdge;

		if (sgn_full < 0.0f)
		{
			// Positive cases
			dirEdge = 1;
		} else
		{
			//Negative cases
			dirEdge = -1;

		}

		int cntr = 0;

		// At most three edge ends are crossed per call; any distance left beyond that is dropped.
		while(cntr < 3)
		{
			Vector3 v = transform.position;
			Vector3 targ;

			if(dirEdge > 0)
			{
				targ = getNodeBPos();
			} else
			{
				targ = getNodeAPos();
			}

			Vector3 delta = targ-v;

			float deltaMag = delta.magnitude;
			Vector3 dir = delta;
			dir.Normalize ();

			// A zero delta normalises to zero, so the facing is kept when the object already sits
			// on the target.
			if(dir.magnitude > 0.1f)
			{
				transform.forward = dir;
			}

			// Example: with 5 units to the edge end and dist 7, the object snaps there, moves to
			// the next edge and carries 2 on; with dist 3, MoveTowards covers 3 and stops.
			if (deltaMag < dist) {
				v = targ;
				transform.position = v;

				int nextEdge = curEdge + dirEdge;

				// After a road switch the remaining distance is dropped for this call.
				if (nextEdge < 0) 
				{
					//find the next in nodeA
					switchLane(curRoad.nodeA);
					break;
				} else 
					if (nextEdge >= curRoad.getEdgesCount ()) 
					{
						//find the next in nodeB
						switchLane(curRoad.nodeB);
						break;
					}

				curEdge = nextEdge;
				dist -= deltaMag;
				cntr++;
			} else 
				{
					v = Vector3.MoveTowards (v, targ, dist);
					transform.position = v;
					break;
				}
		}
	}

	internal void setPrefferedTurn(TurnType tt)
	{
		this.preferredTurnType = tt;
	}

	public List<TurnType> getAvailableTurnsForCurrentRoad(float fwd)
	{
		List<TurnType> res = new List<TurnType> ();

		TrafficNode n1 = getApproaching (fwd);
		Vector3 v;

		if (n1 == curRoad.nodeA) {
			v = curRoad.a;
		} else {
			v = curRoad.b;
		}

			
		// Right is checked here with findOtherRoadAtPoint, while tryToTurn uses
		// findOtherRoadsAtPoint_RANDOM.
		TrafficRoad t1 = n1.findOtherRoadInFrontOf (curRoad, v);
		TrafficRoad t2 = n1.findOtherRoadAtPoint (curRoad, v);
		TrafficRoad t3 = n1.findOtherTurn (curRoad, v);

		if (t3 != null) 
		{
			res.Add (TurnType.Left);
		}

		if(t1 != null)
		{
			res.Add (TurnType.Straight);
		}

		if(t2 != null)
		{
			res.Add (TurnType.Right);
		}


		return res;
	}

	internal string getStringTurns(float fwd)
	{
		TrafficNode n1 = getApproaching (fwd);
		Vector3 v;

		if (n1 == curRoad.nodeA) {
			v = curRoad.a;
		} else {
			v = curRoad.b;
		}


		TrafficRoad t1 = n1.findOtherRoadInFrontOf (curRoad, v);
		TrafficRoad t2 = n1.findOtherRoadAtPoint (curRoad, v);
		TrafficRoad t3 = n1.findOtherTurn (curRoad, v);

		// Entries are joined by commas in the order left, straight, right; if none is found,
		// "none" replaces the whole text.
		string res = "Futher transitions: ";
		int count = 0;
		if (t3 != null) {
			if (count > 0) {
				res += ", ";
			}
			res += "left (T)";
			count++;
		}

		if (t1 != null) {
			if (count > 0) {
				res += ", ";
			}
			res += "straight (Y)";
			count++;
		}

		if (t2 != null) {
			if (count > 0) {
				res += ", ";
			}
			res += "right (U)";
			count++;
		}

		if (count == 0) {
			res = "none";
		}


		return res;
	}

	internal TrafficNode getApproaching(float fwd)
	{
		// Near-zero input counts as forward, so a stopped object still reports a node.
		if (Mathf.Abs (fwd) < 0.001f) {
			fwd = 1.0f;
		}

		float sgn_input = (fwd > 0.0f) ? (+1.0f) : (-1.0f);
		float sgn_full = curDirection * sgn_input;

		// This is the same sign rule as moveTrafficObject: fwd 1 with curDirection 1 gives node B.
		if (sgn_full < 0.0f) {
			return curRoad.nodeA;
		} else {
			return curRoad.nodeB;
		}
	}

	internal string getApproachingName(float fwd)
	{
		TrafficNode n = getApproaching(fwd);

		if (n == null) {
			return "none";
		}

		return n.gameObject.name;
	}
}
