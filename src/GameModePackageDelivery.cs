/*
 * Delivery mission. A far target is picked with time based on its distance, and each arrival pays
 * a growing reward, adds money and sets a new target with extra time.
 */
using UnityEngine;

public class GameModePackageDelivery : GameModeBase {

	int reached;

	int reward = 10;

	public void Awake() {
		base.Awake ();

    }
	// Use this for initialization
	public void Start () {
		base.Start ();
		float d = setupNextRandomTargetFar ();
		// 0.15 seconds per metre, so a target 600 m away gives 90 seconds.
		setTimeLeft ((int)(d * 0.15f));


		UICanvasInGame.Singleton.setTextMission ("Your mission is to reach the target as fast as possible in order to deliver the package.", 15f, Color.white);
	}


	public override void onPlayerCarReachedWapoint(){
		if (!isMissionActive ())
			return;
		

		UICanvasInGame.Singleton.setTextMission ("Good job! Your reward: "+reward+"C. Reach next target fast in time to get bigger reward!", 15f, Color.white);
		PlayerCars.addMoney (reward);

		
		float d = setupNextRandomTargetFar ();
		float secondsPerMetre = 0.05f;
		// The first two arrivals (reached 0 and 1) add 0.05 seconds per metre. Later arrivals add
		// 0.03.
		if (reached > 1)
			secondsPerMetre = 0.03f;
		addTimeLeft ((int)(d * secondsPerMetre));

		// Rewards run 10, 20, 40, 80, 130, 180. The reward doubles until it reaches 50, then grows
		// by 50 each time.
		if (reward < 50)
			reward *= 2;
		else
			reward += 50;
		reached++;
	}


	// Update is called once per frame
	public void Update () {

		base.Update ();
	}


}
