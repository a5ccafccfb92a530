using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// City's traffic (example/Scenes/TrafficContent.cs): node 0 is the crossing, 1 the corner
/// (49, 49), 2 the west plain end, 3 the end of the one-way south lane. Roads are numbered in
/// content order: 0 north out, 1 north back, 2 east in, 3 east back, 4 west in, 5 west out,
/// 6 south out.
/// </summary>
public class TrafficTests
{
	static TrafficNode node(int i) { return TrafficManager.Singleton.nodes[i]; }
	static TrafficRoad road(int i) { return TrafficManager.Singleton.roads[i]; }
	static TestCarExt car(int i) { return TestHost.find("TrafficCar" + i).GetComponent<TestCarExt>(); }

	[Fact]
	public void NetworkMergesRoadEndsIntoCentredSortedSnappedNodesWithTriggers()
	{
		using TestHost host = new TestHost("City");
		string o = host.run("inspect TrafficNode0");
		Assert.Contains("TrafficNode0 at (-0.29, 0.00, 0.43)", o);
		// Sorted by the angle from each road's end to the centre.
		Assert.Contains("roads = [Road2, Road0, Road1, Road5, Road4, Road6, Road3] (7)", o);
		Assert.Equal(4, TrafficManager.Singleton.nodes.Count);
		Assert.Equal(new Vector3(49, 0, 49), node(1).pos);
		Assert.Equal(new Vector3(-50, 0, 0), node(2).pos);
		Assert.Same(node(3), road(6).nodeB);
		// "North out" was drawn 1 off its corner with "East in": both ends meet half way.
		Assert.Equal(new Vector3(2, 0, 2.5f), road(0).a);
		Assert.Equal(new Vector3(2, 0, 2.5f), road(2).b);
		// One trigger before the node on each road that leads into it.
		int[] incoming = { 3, 2, 1, 1 };
		for (int i = 0; i < 4; i++)
		{
			TrafficTrigger[] t = node(i).GetComponentsInChildren<TrafficTrigger>();
			Assert.Equal(incoming[i], t.Length);
			Assert.All(t, x => Assert.True(x.owner == node(i) && x.GetComponent<Collider>().isTrigger));
		}
	}

	[Fact]
	public void NetworkTurnsRoundALaneDrawnAgainstTheTraffic()
	{
		using TestHost host = new TestHost("City");
		EngineHost.RegisterScene("TrafficFlip", () =>
		{
			TrafficManager tm = new GameObject("TrafficManager").AddComponent<TrafficManager>();
			tm.pfb_arrow = SceneKit.prefab(GameObject.CreatePrimitive(PrimitiveType.Cube));
			// Two lanes of a street along x, both drawn eastwards: the north one must run west.
			lane(new Vector3(0, 0, -2), new Vector3(60, 0, -2));
			lane(new Vector3(0, 0, 2), new Vector3(60, 0, 2));
		});
		SceneManager.LoadScene("TrafficFlip");
		EngineHost.Frames(2);
		Assert.Equal(new Vector3(0, 0, -2), road(0).a);
		Assert.Equal(new Vector3(60, 0, 2), road(1).a);
		Assert.Equal(Vector3.left, road(1).aDir);
		Assert.Same(road(0).nodeB, road(1).nodeA);
		Assert.Same(road(0).nodeA, road(1).nodeB);
	}

	static void lane(Vector3 from, Vector3 to)
	{
		GameObject g = new GameObject("Lane");
		g.AddComponent<Polyline>().points = new List<Vector3> { from, to };
		g.AddComponent<TrafficRoad>();
	}

	[Fact]
	public void FindPathRoutesAlongTheRoadsDirections()
	{
		using TestHost host = new TestHost("City");
		// From the west lane into the crossing, up to the corner and along the lane back from it.
		TrafficPath p = TrafficManager.Singleton.findPath(new Vector3(-30, 0, -3), new Vector3(30, 0, 53));
		Assert.Equal(new[] { road(4), road(0), road(1) }, p.elems.ConvertAll(e => e.tr));
		Assert.Equal(new[] { 0, -1, -1 }, p.elems.ConvertAll(e => e.startEdge));
		Assert.Equal(new[] { 2, 2, 2 }, p.elems.ConvertAll(e => e.endEdge));
		Assert.Equal(new[] { node(2), node(0), node(3) }, TrafficManager.Singleton.search(node(2).pos, node(3).pos));
		// With no road to skip, the first road to the node.
		Assert.Same(road(2), node(0).findRoadToAlong(node(1), null));
	}

	[Fact]
	public void FindPathGivesNullWhereNoRouteGoes()
	{
		using TestHost host = new TestHost("City");
		TrafficManager tm = TrafficManager.Singleton;
		// No road leaves the end of the one-way south lane.
		Assert.Null(tm.findPath(new Vector3(-2, 0, -30), new Vector3(-30, 0, -2)));
		// Farther than the square root of 1000 from every road.
		Assert.Null(tm.findPath(new Vector3(0, 0, 200), new Vector3(-30, 0, -2)));
	}

	[Fact]
	public void CarsDriveTurnAndAreListedByTheJunctionWhileInsideItsTrigger()
	{
		using TestHost host = new TestHost("City");
		car(1).setPrefferedTurn(TurnType.Straight);
		car(2).setPrefferedTurn(TurnType.Right);
		Assert.Contains("currentCars = [TrafficCar2] (1)", host.run("frames 90", "inspect TrafficNode0"));
		Assert.Contains("currentCars = [TrafficCar1] (1)", host.run("frames 50", "inspect TrafficNode0"));
		Assert.Contains("currentCars = [] (0)", host.run("frames 30", "inspect TrafficNode0"));
		Assert.Same(road(3), car(1).curRoad);
		Assert.Same(road(5), car(2).curRoad);
		// A second car is listed only when it comes on the first one's road.
		node(0).onCarEntered(car(1));
		node(0).onCarEntered(car(2));
		Assert.Equal(new[] { car(1) }, node(0).currentCars);
	}

	[Fact]
	public void CarsTakeAnotherTurnWhenThePreferredOneIsMissingAndStopAtAPlainEnd()
	{
		using TestHost host = new TestHost("City");
		// Before the corner, which offers only a left turn, and before the west end, which offers none.
		place(car(1), new Vector3(52, 0, 40), Vector3.forward);
		place(car(2), new Vector3(-45, 0, 2), Vector3.left);
		car(1).setPrefferedTurn(TurnType.Straight);
		host.run("wait 2");
		Assert.Same(road(1), car(1).curRoad);
		Assert.Same(road(5), car(2).curRoad);
		Assert.Equal(new Vector3(-50, 0, 2), car(2).transform.position);

		// Backing up just after a junction heads for the new road's first point.
		place(car(1), new Vector3(-4, 0, -2), Vector3.right);
		car(1).setPrefferedTurn(TurnType.Straight);
		car(1).moveTrafficObject(3);
		TrafficRoad turned = car(1).curRoad;
		float before = Vector3.Distance(car(1).transform.position, turned.a);
		car(1).moveTrafficObject(-1);
		Assert.Same(turned, car(1).curRoad);
		Assert.Equal(before - 1, Vector3.Distance(car(1).transform.position, turned.a), 3);
	}

	static void place(TestCarExt c, Vector3 position, Vector3 forward)
	{
		c.transform.position = position;
		c.transform.forward = forward;
		c.warpToNearestRoad();
	}

	[Fact]
	public void TurnKeyChoosesTheTurnTakenAtTheNodeAhead()
	{
		using TestHost host = new TestHost("City");
		car(1).setPrefferedTurn(TurnType.Straight);
		host.run("key U", "frames 200");
		Assert.Same(road(6), car(1).curRoad);
	}

	[Fact]
	public void TurnsAreNamedForTheJunctionAhead()
	{
		using TestHost host = new TestHost("City");
		string o = host.run("inspect TrafficCar1");
		Assert.Contains("turns = [Left, Straight, Right] (3)", o);
		Assert.Contains("turnsAhead = Futher transitions: left (T), straight (Y), right (U)", o);
		// Backwards the car approaches the west plain end.
		Assert.Empty(car(1).getAvailableTurnsForCurrentRoad(-1));
		Assert.Equal("none", car(1).getStringTurns(-1));
	}
}
