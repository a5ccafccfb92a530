using UnityEngine;

/// <summary>
/// Marker for the arrow object, which WaypointArrow3DRef moves and turns.
/// </summary>
public class WaypointArrow3D : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
