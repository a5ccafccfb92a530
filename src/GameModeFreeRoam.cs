using UnityEngine;

public class GameModeFreeRoam : GameModeBase {

	public void Awake() {
		base.Awake ();

    }
	// Use this for initialization
	public void Start () {
		base.Start ();
		// Sets no target or time, so timeLeft stays -1 and the countdown never runs.
		UICanvasInGame.Singleton.setTextMission ("Welcome to free roam mode! Here you can drive around the city and discover secret coins, passages and cars!", 15f, Color.white);


	}


	// Update is called once per frame
	public void Update () {

		base.Update ();
	}


}
