using UnityEngine;
using UnityEngine.Advertisements;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// Driving (example/Scenes/DrivingScenes.cs): City's OldCity spawn is (20, 0, -10), its only
/// target beyond 400 m TargetFar (0, 0, -600), about 590 m away; the water lies at -2.
/// </summary>
public class DrivingTests
{
	static CarBridge car { get { return CarBridge.singleton; } }
	static WheelCollider wheel(string name) { return TestHost.find(name).GetComponent<WheelCollider>(); }
	static Vector3[] bodyVertices() { return car.cr.transform.Find("Body").GetComponent<MeshFilter>().mesh.vertices; }
	static Vector3[] colliderVertices() { return car.cr.transform.Find("Body").GetComponent<MeshCollider>().sharedMesh.vertices; }

	/// <summary>
	/// From the main menu: Drive, track (nextTracks times Right), Next, mode (nextModes times
	/// Right), Play, and the frames the level needs to start.
	/// </summary>
	static void play(TestHost host, int nextTracks, int nextModes)
	{
		host.run("click Drive");
		for (int i = 0; i < nextTracks; i++)
			host.run("click Right");
		host.run("click Play");
		for (int i = 0; i < nextModes; i++)
			host.run("click Right");
		host.run("click Play", "frames 40");
	}

	[Fact]
	public void PlayPutsTheBoughtCarAtTheLevelsSpawnPointAndRunsTheChosenMode()
	{
		using TestHost host = new TestHost();
		host.run("key F7", "click Shop", "click Buy", "click Yes", "click Back");
		play(host, 1, 1);
		// Harbour prefers BigParking.
		Assert.Equal(new Vector3(30, 0, 30), car.transform.position);
		Assert.Equal("Roadster", car.cr.carName);
		Assert.Equal(Color.red, car.cr.bodyMat.color);
		Assert.Same(car.transform, car.cr.transform.parent);
		Assert.IsType<GameModePackageDelivery>(GameModeBase.Singleton);
		Assert.False(TestHost.find("Main menu canvas").activeSelf);
		Assert.False(UILoadingScreen.Singleton.gameObject.activeSelf);
		Assert.False(car.GetComponent<Rigidbody>().isKinematic);

		// Straight from the engine: the first mode and the first spawn point.
		host.start("City");
		Assert.Equal(new Vector3(20, 0, -10), car.transform.position);
		Assert.IsType<GameModeFreeRoam>(GameModeBase.Singleton);
		Assert.Single(Object.FindObjectsOfType<CarPresenter>());
	}

	[Fact]
	public void PedalsDriveTheWheelsAndTheButtonsSwitchCameraLightsAndHydraulics()
	{
		using TestHost host = new TestHost("City");
		CarController cc = car.cc;
		WheelCollider fr = wheel("WheelFrontRight"), rl = wheel("WheelRearLeft");
		// The spawn teleport is not driving; what follows is.
		Assert.Equal(0f, Settings.cached_Traveled);
		host.run("move PlayerCar 20 0 90 0 0 10");
		Assert.Equal(100f, Settings.cached_Traveled, 3);
		Assert.Equal(36f, cc.CurrentSpeed, 3);

		host.run("down Gas", "down SteerRight", "frames 20");
		Assert.Equal(625f, rl.motorTorque);
		Assert.Equal(25f, fr.steerAngle);
		Assert.Equal(0f, rl.steerAngle);
		// The brake pedal brakes while the car rolls forward and reverses once it stands.
		host.run("up Gas", "up SteerRight", "down Brake", "frames 40");
		Assert.Equal(20000f, fr.brakeTorque);
		Assert.Equal(0f, fr.motorTorque);
		host.run("move PlayerCar 20 0 90 0 0 0");
		Assert.Equal(-125f, fr.motorTorque);
		Assert.Equal(0f, fr.brakeTorque);

		Transform rig = CameraChangerScript.Singleton.ac.transform;
		host.run("click CameraButton");
		Assert.Equal(new Vector3(0, 5, -3), rig.GetChild(0).localPosition);
		// Views 2 to 4 sit on the car at once; views 0 and 1 close in on it.
		host.run("key C", "move PlayerCar 20 0 200");
		Assert.Equal(car.transform.position, rig.position);
		host.run("key C", "key C", "key C", "move PlayerCar 20 0 300");
		Assert.Equal(new Vector3(0, 2, -3), rig.GetChild(0).localPosition);
		Assert.InRange(rig.position.z, 201f, 299f);

		// White, red, green, ...: the second press gives green.
		host.run("click BackLights", "click BackLights");
		Assert.Equal(Color.green, car.cr.transform.Find("Back lights").GetComponent<MeshRenderer>().sharedMaterial.color);

		host.run("click HydraFrontRight");
		Assert.Equal(new Vector3(0, -0.3f, 0), fr.center);
		Assert.Equal(Vector3.zero, rl.center);
		Assert.Equal(fr.transform.position.y - 0.3f, car.cr.wheel_front_right.transform.position.y, 3);
		host.run("click HydraAll");
		Assert.Equal(new Vector3(0, -0.3f, 0), fr.center);
		Assert.Equal(new Vector3(0, -0.3f, 0), rl.center);
		host.run("click HydraAll");
		Assert.Equal(Vector3.zero, fr.center);
		Assert.Equal(Vector3.zero, rl.center);
	}

	[Fact]
	public void FreeRoamWelcomesWithoutTargetOrCountdown()
	{
		using TestHost host = new TestHost("City");
		string o = host.run("wait 5", "show");
		Assert.Contains("GoalText: Welcome to free roam mode!", o);
		Assert.DoesNotContain("Distance:", o);
		Assert.DoesNotContain("TimeLeft:", o);
		Assert.False(TestHost.find("Arrow").activeSelf);
		Assert.Equal(MissionState.Pending, GameModeBase.Singleton.missionState);
	}

	[Fact]
	public void PackageDeliveryPaysAtTheTargetSetsTheNextAndFailsWhenTimeRunsOut()
	{
		using TestHost host = new TestHost();
		play(host, 0, 1);
		string o = host.show();
		// 0.15 s a metre: 88 s, already running.
		Assert.Contains("Distance: 590m", o);
		Assert.Contains("TimeLeft: Time left: 1:27", o);
		Assert.True(TestHost.find("Arrow").activeSelf);

		float before = GameModeBase.Singleton.timeLeft;
		// The whole car (its box, body, wheels and lights, each with a collider) lands in the
		// target at once: paid once.
		o = host.run("move PlayerCar 0 0 -600", "frames 2", "show");
		Assert.Contains("Good job! Your reward: 10C.", o);
		Assert.Equal(10, PlayerCars.getMoney());
		Vector3 next = TestHost.find("TriggerWaypoint(Clone)").transform.position;
		Assert.True(next == new Vector3(0, 0, 100) || next == new Vector3(250, 0, 0));
		float d = Vector3.Distance(new Vector3(0, 0, -600), next);
		Assert.InRange(GameModeBase.Singleton.timeLeft, before + (int)(d * 0.05f) - 0.2f, before + (int)(d * 0.05f));

		o = host.run("wait 160", "show");
		Assert.Contains("GoalText: Time left! You were too slow! Try again!", o);
		Assert.Contains("TimeLeft: TIME OUT!", o);
		Assert.True(GameModeBase.Singleton.isFailed());
	}

	[Fact]
	public void SafeDrivingFailsOnACollisionAndPaysOnceAtTheTarget()
	{
		using TestHost host = new TestHost();
		play(host, 0, 2);
		Assert.IsType<GameModeSafeDriving>(GameModeBase.Singleton);
		Assert.Contains("Distance: 590m", host.show());
		// Below VehicleConfig.minVelocity (1) nothing happens.
		host.run("collide PlayerCar 0 0 -0.5");
		Assert.Equal(MissionState.Pending, GameModeBase.Singleton.missionState);
		Assert.Contains("GoalText: You have damaged your car! Try again!", host.run("collide PlayerCar 0 0 -5", "show"));
		Assert.True(GameModeBase.Singleton.isFailed());
		// A failed mission pays nothing at the target.
		host.run("move PlayerCar 0 0 -600", "frames 2");
		Assert.Equal(0, PlayerCars.getMoney());

		host.start("CarPresentation");
		play(host, 0, 2);
		string o = host.run("move PlayerCar 0 0 -600", "frames 2", "show");
		Assert.Contains("You have reached the target safely. Your reward: 100C.", o);
		Assert.Contains("Money: 100", o);
		// Once won, a collision changes nothing.
		host.run("collide PlayerCar 0 0 -5");
		Assert.Equal(MissionState.Success, GameModeBase.Singleton.missionState);
		Assert.Equal(100, PlayerCars.getMoney());
	}

	[Fact]
	public void CollisionsDentTheBodyAndItsColliderTurnTheWheelsNearAndOnlyWithDamageSimulationOn()
	{
		using TestHost host = new TestHost("City");
		Vector3[] v0 = bodyVertices(), c0 = colliderVertices();
		host.run("collide PlayerCar 0 0 -10");
		Vector3[] v1 = bodyVertices();
		Assert.NotEqual(v0, v1);
		Assert.NotEqual(c0, colliderVertices());
		// No vertex further than maxDisplacement (0.25) from where it was.
		for (int i = 0; i < v0.Length; i++)
			Assert.InRange(Vector3.Distance(v0[i], v1[i]), 0f, 0.2501f);

		// A hit at a wheel turns it by nodeRotationRate (10) up to maxNodeRotation (14); the
		// wheel beside it is beyond nodeDamageRadius.
		Transform fr = wheel("WheelFrontRight").transform, fl = wheel("WheelFrontLeft").transform;
		Collision atWheel = new Collision(new Vector3(0, 0, -10), new[] { new ContactPoint(fr.position) });
		car.gameObject.SendMessage("OnCollisionEnter", atWheel);
		Assert.Equal(Quaternion.Euler(0, 10, 0), fr.localRotation);
		for (int i = 0; i < 3; i++)
			car.gameObject.SendMessage("OnCollisionEnter", atWheel);
		Assert.Equal(Quaternion.Euler(0, 14, 0), fr.localRotation);
		Assert.Equal(Quaternion.identity, fl.localRotation);

		Settings.setSettingsInt("DamageSimulation", 0);
		host.start("City");
		v0 = bodyVertices();
		host.run("collide PlayerCar 0 0 -10");
		Assert.Equal(v0, bodyVertices());
	}

	[Fact]
	public void PauseMenuResumesRestartsGoesToMenuAndOpensBonusAndOptions()
	{
		using TestHost host = new TestHost();
		play(host, 0, 0);
		host.run("click Pause");
		Assert.True(UICanvasInGame.bPaused);
		Assert.Equal(0f, Time.timeScale);
		host.run("click Resume");
		Assert.False(UICanvasInGame.bPaused);

		// TestHost puts the ads service back to Failed for the next test.
		Advertisement.SetResultForTest(ShowResult.Finished);
		Assert.Contains("Message: Do you want to restart the drive?", host.run("click Pause", "click Restart", "show"));
		float adTime = MyAdsLib.LastAdTime;
		Assert.True(adTime >= 0);
		// No closes the dialog only; within AdInterval no second ad is tried.
		host.run("click No");
		Assert.True(TestHost.find("PauseMenu").activeSelf);
		host.run("wait 1", "click Restart");
		Assert.Equal(adTime, MyAdsLib.LastAdTime);
		CarBridge first = car;
		string o = host.run("click Yes", "frames 40", "show");
		Assert.True(first == null);
		Assert.Equal(new Vector3(20, 0, -10), car.transform.position);
		Assert.Contains("GoalText: Welcome to free roam mode!", o);

		Assert.Contains("Next reward: Your first reward is waiting for you!", host.run("click Pause", "click Bonus", "show"));
		host.run("click Close", "click Options");
		Assert.True(UICanvasOptions.Singleton.menu_options.gameObject.activeSelf);
		o = host.run("click Options", "click Go to menu", "click Yes", "frames 30", "show");
		Assert.Contains("Text: Drive", o);
		// The menu after a paused level runs normally.
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(TestHost.find("PlayerCar"));
	}

	[Fact]
	public void WaterTakesItsLevelFromTheSourceSwitchesSurfacesAndSwallowsTheCar()
	{
		using TestHost host = new TestHost("City");
		Assert.Equal(-2f, WaterManager.getWaterLevel());
		Assert.Null(TestHost.find("WaterLevel"));
		Assert.True(TestHost.find("WaterLow").activeSelf);
		Assert.False(TestHost.find("WaterNormal").activeSelf);
		Assert.False(TestHost.find("WaterBest").activeSelf);
		Assert.True(TestHost.find("WaterCollisionPlane").activeSelf);
		GameObject above = TestHost.find("SurfaceAbove"), below = TestHost.find("SurfaceBelow");
		Assert.True(above.activeSelf && !below.activeSelf);

		string o = host.run("move PlayerCar 20 -10 -10", "wait 3", "show");
		Assert.True(Camera.main.transform.position.y < -2f);
		Assert.True(!above.activeSelf && below.activeSelf);
		Assert.True(car.isInWater());
		Assert.Contains("GoalText: Your car has fallen into water!", o);
		Assert.True(GameModeBase.Singleton.isFailed());
	}

	[Fact]
	public void TestScenesTurnKeysIntoTorqueAndSteeringAndFollowThePathInALoop()
	{
		using TestHost host = new TestHost("TestAutoCar");
		WheelCollider front = wheel("Tire_Front_Left_holder"), rear = wheel("Tire_Rear_Right_holder");
		// The box fits the body and the tires on their side, raised by 0.3 as AutoCar does.
		BoxCollider box = TestHost.find("AutoCar").GetComponent<BoxCollider>();
		Assert.True(box.size == new Vector3(1.9f, 1.3f, 4f) && box.center == new Vector3(0, 0.95f, 0));
		host.run("hold W 2");
		Assert.Equal(1000f, rear.motorTorque);
		host.run("hold S 2");
		Assert.Equal(-1000f, front.motorTorque);
		host.run("hold D 40");
		Assert.Equal(25f, front.steerAngle);
		Assert.Equal(0f, rear.steerAngle);
		host.run("hold A 80");
		Assert.Equal(-25f, front.steerAngle);

		host.start("TestFollowPath");
		AutoCar ac = TestHost.find("AutoCar").GetComponent<AutoCar>();
		AutoCarPath path = ac.GetComponent<AutoCarPath>();
		Assert.Equal(0f, ac.in_side);
		Assert.Equal(1f, ac.in_forward);
		// Past a point (within 10, facing away from it) it takes the next, after the last the first.
		host.run("move AutoCar 0 0 45");
		Assert.Equal(1, path.curNode);
		host.run("frames 1");
		Assert.Equal(1f, ac.in_side);
		host.run("move AutoCar 40 0 45", "move AutoCar 40 0 5", "move AutoCar 0 0 5");
		Assert.Equal(0, path.curNode);
		Assert.Contains("MaxSpeed: Max speed: 25 (change Y,U)", host.run("key Y", "show"));
		Assert.Equal(25f, path.maxSpeed);
		Assert.Contains("MaxSpeed: Max speed: 15 (change Y,U)", host.run("key U", "key U", "show"));
	}

	[Fact]
	public void LevelPropsSwitchOffEditorPartsAndHangTheBreakableProp()
	{
		using TestHost host = new TestHost("City");
		Assert.False(TestHost.find("Road").GetComponent<GSDRoad>().enabled);
		Assert.False(TestHost.find("Road").GetComponent<GSDSplineC>().enabled);
		Assert.False(TestHost.find("Node").GetComponent<GSDSplineN>().enabled);
		Assert.False(TestHost.find("Terrain").GetComponent<GSDTerrain>().enabled);
		Assert.Null(TestHost.find("Barrier").GetComponent<Rigidbody>());
		Assert.Null(TestHost.find("EditorNote"));
		GameObject lamp = TestHost.find("Lamppost");
		Assert.Equal(50.1f, lamp.GetComponent<FixedJoint>().breakForce);
		Assert.False(lamp.GetComponent<Rigidbody>().isKinematic);
	}
}
