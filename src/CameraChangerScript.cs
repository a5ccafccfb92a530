/*
 * Offers five camera positions for an AutoCam rig. Each position moves the rig's first child (the
 * pivot) to a fixed local offset and sets the follower's update mode and animation flag. The C key
 * or scrollCamera steps through them in a ring.
 */
using UnityEngine;

public class CameraChangerScript : MonoBehaviour {
	public static CameraChangerScript Singleton;
	private int currentCamera;
	public UnityStandardAssets.Cameras.AutoCam ac;

	Transform pivot;

	/// <summary>
	/// Cases 0–1 place the camera behind and above the car, animated in FixedUpdate. Cases 2–4 are
	/// fixed front offsets updated in LateUpdate with animation off. Any other value is only
	/// stored. This needs pivot, which is set only in Start.
	/// </summary>
	public void setCamera(int c){
		Debug.Log("Setting camera to: "+c);
		currentCamera = c;
		switch (currentCamera) {
		case 0:
			ac.bAnimateMovement = true;
			pivot.localPosition = new Vector3 (0f, 2f, -3.0f);
			ac.m_UpdateType = UnityStandardAssets.Cameras.AbstractTargetFollower.UpdateType.FixedUpdate;
			break;
		case 1:
			pivot.localPosition = new Vector3 (0f, 5f, -3.0f);
			ac.m_UpdateType = UnityStandardAssets.Cameras.AbstractTargetFollower.UpdateType.FixedUpdate;
			ac.bAnimateMovement = true;
			break;
		case 2:
			pivot.localPosition = new Vector3 (0f, 1f, 4.5f);
			ac.m_UpdateType = UnityStandardAssets.Cameras.AbstractTargetFollower.UpdateType.LateUpdate;
			ac.bAnimateMovement = false;
			break;
		case 3:
			pivot.localPosition = new Vector3 (1f, 1, 3.0f);
			ac.m_UpdateType = UnityStandardAssets.Cameras.AbstractTargetFollower.UpdateType.LateUpdate;
			ac.bAnimateMovement = false;
			break;
		case 4:
			pivot.localPosition = new Vector3 (-1f, 1f, 3.0f);
			ac.m_UpdateType = UnityStandardAssets.Cameras.AbstractTargetFollower.UpdateType.LateUpdate;
			ac.bAnimateMovement = false;
			break;
		}
	}

	void Awake() {
		Singleton = this;
	}

	// Use this for initialization
	void Start () {
		// The pivot is taken as the rig's first child, so the rig's hierarchy order matters.
		pivot = ac.transform.GetChild (0);
	}

	/// <summary>
	/// Wraps within 0–4. For example, 4+1=5, and 5%5 gives 0. Also 0−1=−1, which becomes 4.
	/// </summary>
	public void scrollCamera(int d){
		int v = currentCamera + d;
		if (v < 0)
			v = 4;  
		v %= 5;
		setCamera (v);
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.C))
			scrollCamera (1);
	}


}
