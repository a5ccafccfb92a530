/*
 * Shows a 3D arrow above the player car that points at a stored target position. The arrow starts
 * updating only after activateArrow.
 */
using UnityEngine;

public class WaypointArrow3DRef : MonoBehaviour {

	public static WaypointArrow3DRef Singleton;
	public WaypointArrow3D arrow;
	public bool bActive = false;
	public Vector3 currentTargetPos = Vector3.zero;

	// Use this for initialization
	void Awake () {
		Singleton = this;
	}

	internal void activateArrow()
	{
		bActive = true;
		arrow.gameObject.active = true;
	}

	internal void setTargetPos(Vector3 v)
	{
		currentTargetPos = v;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (bActive)
		{
			float scale = 2f;
			float height = 2f;
			// Hovers 2 units above the player car at double scale, facing the last position given
			// to setTargetPos.
			arrow.transform.position = PlayerCarRef.cb.transform.position + Vector3.up * height;
			arrow.transform.localScale = Vector3.one * scale;
			arrow.transform.LookAt(currentTargetPos);
		}
	}
}
