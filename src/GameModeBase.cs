/*
 * Base for game modes. It holds the mission state, a single waypoint target with its trigger
 * effect and HUD arrow, and an optional countdown. Update shows the remaining distance and time
 * while the mission is Pending. It fails the mission on timeout or when the player car is in
 * water. Subclasses react to a car entering the waypoint by overriding onPlayerCarReachedWapoint.
 */
using UnityEngine;


public class GameModeBase : MonoBehaviour {

	public static GameModeBase Singleton;

	public MissionState missionState;

	Vector3 nextTarget;
	MarkerRandomTarget nextTargetMarker;
	bool bTargetSet = false;
	TriggerWaypoint nextTargetEffect;

	/// <summary>
	/// A negative value means no countdown is running.
	/// </summary>
	public float timeLeft = -1f;

	int prevLen = -1;
	/// <summary>
	/// Holds the last whole second shown, so the time text is rebuilt only when that second
	/// changes.
	/// </summary>
	int prevTimeLeft = -1;


	public bool isFailed() {
		return missionState == MissionState.Failed;
	}


	public bool isMissionActive(){
		return missionState == MissionState.Pending;
	}


	public void setMissionFailed (string s)
	{
		UICanvasInGame.Singleton.setTextMission (s, 60f, Color.red);
		missionState = MissionState.Failed;
	}

	public void Awake() {
		Singleton = this;
    }
	// Use this for initialization
	public void Start () {


	}




	public virtual void onPlayerVehicleDamageCollision(Vector3 impactVelRelative) {
		
	}

	/// <summary>
	/// Looks for a marker farther than 400 away, then farther than 200, then any marker. It reuses
	/// one trigger effect across calls and returns the straight-line distance to the new target.
	/// </summary>
	public float setupNextRandomTargetFar()
	{
        nextTargetMarker = MarkerRandomTarget.getRandomTarget_InLargerDistanceFromThan(PlayerCarRef.cb.transform.position, 400f);

        if (nextTargetMarker == null) {
         nextTargetMarker = MarkerRandomTarget.getRandomTarget_InLargerDistanceFromThan(PlayerCarRef.cb.transform.position, 200f);
        }

        if (nextTargetMarker == null)
        {
            nextTargetMarker = MarkerRandomTarget.getRandomTarget();
        }
		
		bTargetSet = true;
		nextTarget = nextTargetMarker.transform.position;
		setArrowTo (nextTargetMarker.transform.position);
		if (nextTargetEffect == null)
		{
			nextTargetEffect = WaypointTriggerRef.instantiateEffect();
		}
		if (nextTargetEffect != null) {
			nextTargetEffect.transform.position = nextTarget;
			nextTargetEffect.setRadius (8f);
			nextTargetEffect.onTriggerEnterHandler = new TriggerWaypoint.DelegateTriggerWaypointEnter (OnWaypointTriggerEnter);

		}
		return Vector3.Distance( PlayerCarRef.cb.transform.position, nextTarget );
	}

	/// <summary>
	/// Walks up the parent chain until it finds a CarBridge, or returns null at the root.
	/// </summary>
	public CarBridge findCarBridge_R(Transform t)
	{
		while (t != null) {
			CarBridge b = t.GetComponent<CarBridge> ();
			if (b != null)
				return b;
			else
				t = t.transform.parent;
		}
		return null;
	}

	public virtual void onPlayerCarReachedWapoint(){
		
	}

	/// <summary>
	/// Any collider with a CarBridge on itself or an ancestor counts as reaching the waypoint.
	/// </summary>
	void OnWaypointTriggerEnter (TriggerWaypoint w, Collider other)
	{
		GameObject other_go = other.gameObject;
		CarBridge cb = findCarBridge_R (other_go.transform);
		if (cb != null) {

			onPlayerCarReachedWapoint ();
		} else {

		}
	}

	public void setArrowTo(Vector3 v)
	{
		WaypointArrow3DRef.Singleton.setTargetPos (v);
		WaypointArrow3DRef.Singleton.activateArrow ();
	}

	public void setTimeLeft(int seconds)
	{
		timeLeft = seconds;
	}
	public void addTimeLeft(int sec)
	{
		timeLeft += sec;
	}

	/// <summary>
	/// The water check comes before the distance code. That code reads PlayerCarRef.cb without a
	/// null check.
	/// </summary>
	public void Update () {
        if (UICanvasInGame.bPaused)
            return;

		if (missionState != MissionState.Pending)
			return;
		if (PlayerCarRef.cb!=null && PlayerCarRef.cb.isInWater()) {
			setMissionFailed ("Your car has fallen into water!");
			return;
		}

		if (bTargetSet) {
			Vector3 vTmp = nextTarget - PlayerCarRef.cb.transform.position;
			vTmp.y = 0f;
			// The height difference is dropped, so this is the horizontal distance. It is
			// truncated to whole metres for display.
			float rd = Vector3.Distance (vTmp, Vector3.zero);
			int len = (int)rd;
			if (len != prevLen) {
				UICanvasInGame.Singleton.setTextRemDist (string.Empty + len + "m");
			}
		}

		if (timeLeft >= 0) {
			timeLeft -= Time.deltaTime;
			// Setting timeLeft to −1 afterwards stops the countdown, so the timeout runs only
			// once.
			if (timeLeft <= 0) {
				setMissionFailed ("Time left! You were too slow! Try again!");
				UICanvasInGame.Singleton.setTextTimeLeft ("TIME OUT!",Color.red);
				timeLeft = -1f;
			} else {
				// For example, 125.7 truncates to 125, which gives 2 minutes and 5 seconds. The
				// seconds are zero-padded, so it displays "2:05".
				int itm = (int)timeLeft;
				if (itm != prevTimeLeft) {
					prevTimeLeft = itm;
					int ss = itm % 60;
					int Min = itm / 60;
					string s = Min + ":";
					if (ss < 10) {
						s += "0";
					}
					s += ss;
					UICanvasInGame.Singleton.setTextTimeLeft ("Time left: " + s,Color.white);
				}
			}
		}
	}
}
