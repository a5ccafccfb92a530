using UnityEngine;

public class GSDSplineN : MonoBehaviour {

	void Start () {
        // deactivate component (we need this only for editor), can't deactivate this in inspector in Unity.
        this.enabled = false;
	}

    /// <summary>
    /// Hides or shows this node in the Hierarchy window, setting the flags on both the component
    /// and its transform.
    /// </summary>
    public void ToggleHideFlags(bool bIsHidden) {
        if (bIsHidden) {
            hideFlags = HideFlags.HideInHierarchy;
            transform.hideFlags = HideFlags.HideInHierarchy;
        } else {
            hideFlags = HideFlags.None;
            transform.hideFlags = HideFlags.None;
        }
 
    }
}
