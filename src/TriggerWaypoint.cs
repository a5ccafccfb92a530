using UnityEngine;

/// <summary>
/// A target marker with a trigger SphereCollider. A body that enters it is passed to
/// onTriggerEnterHandler, which the game mode assigns.
/// </summary>
public class TriggerWaypoint : MonoBehaviour {

	public delegate void DelegateTriggerWaypointEnter (TriggerWaypoint w, Collider other);

	public DelegateTriggerWaypointEnter onTriggerEnterHandler;

	/// <summary>
	/// The radius is in the object's own space, so a scaled prefab reaches further.
	/// </summary>
	internal void setRadius (float r) {
		GetComponent<SphereCollider> ().radius = r;
	}

	void OnTriggerEnter (Collider other) {
		if (onTriggerEnterHandler != null) {
			onTriggerEnterHandler (this, other);
		}
	}
}
