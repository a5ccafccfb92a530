using UnityEngine;

public class GameModeSafeDriving : GameModeBase {

	int reward = 100;

	public void Awake() {
		base.Awake ();
	}
	// Use this for initialization
	public void Start () {
		base.Start ();
		// No countdown: only damage or water can fail this mode.
		setupNextRandomTargetFar ();

		UICanvasInGame.Singleton.setTextMission ("Your mission is to reach the target without damaging your car!", 15f, Color.white);
	}

	/// <summary>
	/// Any collision that the car's damage reports ends the mission.
	/// </summary>
	public override void onPlayerVehicleDamageCollision(Vector3 impactVelRelative) {
		if (!isMissionActive ())
			return;

		setMissionFailed ("You have damaged your car! Try again!");
	}

	public override void onPlayerCarReachedWapoint(){
		if (!isMissionActive ())
			return;

		missionState = MissionState.Success;
		UICanvasInGame.Singleton.setTextMission ("Good job! You have reached the target safely. Your reward: "+reward+"C.", 15f, Color.green);
		PlayerCars.addMoney (reward);
		UICanvasInGame.Singleton.refreshMoney ();
	}


	// Update is called once per frame
	public void Update () {

		base.Update ();
	}


}
