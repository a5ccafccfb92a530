using UnityEngine;

/// <summary>
/// Editor-only road marker that switches itself off once play starts.
/// </summary>
public class GSDSplineI : MonoBehaviour {
	void Start () {
        // deactivate component (we need this only for editor), can't deactivate this in inspector in Unity.
        this.enabled = false;
	}
}
