/*
 * Spawns waypoint triggers from a prefab through a singleton.
 */
using UnityEngine;

public class WaypointTriggerRef : MonoBehaviour {

	public TriggerWaypoint prefab;

	public static WaypointTriggerRef Singleton;

	// Use this for initialization
	void Awake () {
		Singleton = this;
	}

	internal static TriggerWaypoint instantiateEffect()
	{
		// Returns null until Awake has set the singleton.
		if (Singleton == null) return null;
		return Instantiate(Singleton.prefab);
	}
}
