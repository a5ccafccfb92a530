using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A target marker with a trigger SphereCollider. A body that enters it is passed to
/// onTriggerEnterHandler, which the game mode assigns: once, however many of its colliders
/// enter, and again only after all of them have left.
/// </summary>
public class TriggerWaypoint : MonoBehaviour {

	public delegate void DelegateTriggerWaypointEnter (TriggerWaypoint w, Collider other);

	public DelegateTriggerWaypointEnter onTriggerEnterHandler;

	// How many colliders of each body are inside.
	Dictionary<Rigidbody, int> inside = new Dictionary<Rigidbody, int> ();

	/// <summary>
	/// The radius is in the object's own space, so a scaled prefab reaches further.
	/// </summary>
	internal void setRadius (float r) {
		GetComponent<SphereCollider> ().radius = r;
	}

	void OnTriggerEnter (Collider other) {
		int n;
		inside.TryGetValue (other.attachedRigidbody, out n);
		inside [other.attachedRigidbody] = n + 1;
		if (n == 0 && onTriggerEnterHandler != null) {
			onTriggerEnterHandler (this, other);
		}
	}

	void OnTriggerExit (Collider other) {
		inside [other.attachedRigidbody]--;
	}
}
