using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A traffic car: starts on the nearest road and drives along the roads at speed, with a new
/// random preferred turn on each road that the keys named in turnsAhead (T, Y, U) change; turns
/// and turnsAhead name the turns at the node it approaches. Node triggers see it by the Rigidbody
/// and non-trigger collider its object needs.
/// </summary>
public class TestCarExt : TrafficObject
{
	public float speed = 10;
	public List<TurnType> turns;
	public string turnsAhead;

	void Start()
	{
		warpToNearestRoad();
		onRoadChanged();
	}

	void Update()
	{
		TrafficRoad prev = curRoad;
		moveTrafficObject(speed * Time.deltaTime);
		if(curRoad != prev)
		{
			onRoadChanged();
		}
		if(Input.GetKeyDown(KeyCode.T))
			setPrefferedTurn(TurnType.Left);
		if(Input.GetKeyDown(KeyCode.Y))
			setPrefferedTurn(TurnType.Straight);
		if(Input.GetKeyDown(KeyCode.U))
			setPrefferedTurn(TurnType.Right);
	}

	void onRoadChanged()
	{
		setRandomPrefferedTurn();
		turns = getAvailableTurnsForCurrentRoad(speed);
		turnsAhead = getStringTurns(speed);
	}
}
