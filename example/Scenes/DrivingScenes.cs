/*
 * Registers five scene builders with EngineHost by name. When a scene loads, its builder creates
 * objects with SceneKit and wires components by assigning their fields directly. City and Harbour
 * both start from level(), which lays down the water, a breakable prop, the road editor's
 * hierarchy and an editor-only object, and then add their own spawn points, target markers and
 * extra content. The two AutoCar test scenes share autoCar() and differ only in the component they
 * add to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// The driving scenes' content: the car simulation module, the levels City and Harbour, and the
/// AutoCar test scenes.
/// </summary>
public static class DrivingScenes
{
	public static void register()
	{
		// These names are the keys that scene loads use; City and Harbour match the fileName of
		// the LevelDefs that MenuScenes gives the LevelsManager.
		EngineHost.RegisterScene("Module_CarSimulation", carSimulation);
		EngineHost.RegisterScene("City", city);
		EngineHost.RegisterScene("Harbour", harbour);
		EngineHost.RegisterScene("TestAutoCar", testAutoCar);
		EngineHost.RegisterScene("TestFollowPath", testFollowPath);
	}

	/// <summary>
	/// The player's car, its pedals, the in-game UI, the camera rig and the target markers.
	/// </summary>
	static void carSimulation()
	{
		GameObject car = SceneKit.obj("PlayerCar");
		car.AddComponent<Rigidbody>().mass = 1200f;
		BoxCollider box = car.AddComponent<BoxCollider>();
		// A centre 0.75 up with a height of 1.5 puts the box's bottom at the car's origin (y 0)
		// and its top at 1.5; the 4.5 length runs along z, the car's forward axis.
		box.center = new Vector3(0f, 0.75f, 0f);
		box.size = new Vector3(2f, 1.5f, 4.5f);
		car.AddComponent<CarController>();
		car.AddComponent<CarBridge>();
		// Where the car body's wheels sit (CarRenderer's offsets at the bridge's 1.3 scale), in
		// the order front right, front left, rear right, rear left.
		string[] wheelNames = { "WheelFrontRight", "WheelFrontLeft", "WheelRearRight", "WheelRearLeft" };
		for (int i = 0; i < 4; i++)
		{
			// Even indices go right (x 0.78) and odd ones left (-0.78); the first two go front (z
			// 1.365) and the last two rear (-1.625). For example, i 3 gives (-0.78, 0.26, -1.625),
			// the rear left wheel, so wheelNames and this formula must change together.
			Vector3 p = new Vector3(i % 2 == 0 ? 0.78f : -0.78f, 0.26f, i < 2 ? 1.365f : -1.625f);
			SceneKit.obj(wheelNames[i], car.transform, p).AddComponent<WheelCollider>().radius = 0.4f;
		}
		// The placeholder body, shown until setVisuals puts the chosen car in its place.
		SceneKit.primitive(PrimitiveType.Cube, "SkyCar", car.transform, new Vector3(0f, 0.75f, 0f));

		GameObject canvas = SceneKit.uiObj("CanvasInGame", null);
		MyCarInput input = canvas.AddComponent<MyCarInput>();
		// Gas and SteerRight drive each axis positive, Brake and SteerLeft negative. The pedals
		// are Images with ButtonExt and no Button, so the click command cannot press them; the
		// down and up commands reach them through their pointer handlers.
		input.accel = new MyAxis { pos = pedal("Gas", canvas), neg = pedal("Brake", canvas) };
		input.side = new MyAxis { pos = pedal("SteerRight", canvas), neg = pedal("SteerLeft", canvas) };

		UICanvasInGame ui = canvas.AddComponent<UICanvasInGame>();
		ui.txtDistance = SceneKit.text("Distance", canvas.transform);
		ui.txtTimeLeft = SceneKit.text("TimeLeft", canvas.transform);
		ui.txtGoalText = SceneKit.text("GoalText", canvas.transform);
		ui.inGameMoney = SceneKit.text("Money", canvas.transform);
		// Each button calls the named UICanvasInGame method through a persistent listener. Its
		// child Text is its label, so click accepts either the object name or the text, e.g.
		// "HydraAll" or "Hydra all".
		SceneKit.button("Pause", canvas.transform, ui, "onClickedPause", "Pause");
		SceneKit.button("CameraButton", canvas.transform, ui, "onClickedCamera", "Camera");
		SceneKit.button("BackLights", canvas.transform, ui, "onClickedBackLight", "Back lights");
		SceneKit.button("HydraFrontRight", canvas.transform, ui, "onClickedHydra_Front_Right", "Hydra front right");
		SceneKit.button("HydraFrontLeft", canvas.transform, ui, "onClickedHydra_Front_Left", "Hydra front left");
		SceneKit.button("HydraBackRight", canvas.transform, ui, "onClickedHydra_Back_Right", "Hydra back right");
		SceneKit.button("HydraBackLeft", canvas.transform, ui, "onClickedHydra_Back_Left", "Hydra back left");
		SceneKit.button("HydraAll", canvas.transform, ui, "onClickedHydra_All", "Hydra all");

		GameObject pause = SceneKit.uiObj("PauseMenu", canvas.transform);
		ui.menu_pause = pause.AddComponent<UIPauseMenu>();
		// No target is given here, so SceneKit adds no listener; the next lines wire the button to
		// the item component, and that item becomes the pause menu's template.
		Button item = SceneKit.button("PauseMenuItem", pause.transform, null, null, "Item");
		UIPauseMenuItem it = item.gameObject.AddComponent<UIPauseMenuItem>();
		item.onClick.AddPersistentListener(it, "onClickedButton");
		it.txt = item.GetComponentInChildren<Text>();
		it.img = item.GetComponent<Image>();
		ui.menu_pause.pfbItem = it;

		GameObject rig = SceneKit.obj("CameraRig");
		GameObject pivot = SceneKit.obj("Pivot", rig.transform, new Vector3(0f, 2f, -3f));
		GameObject cam = SceneKit.obj("MainCamera", pivot.transform);
		cam.transform.localRotation = Quaternion.Euler(15f, 0f, 0f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraChangerScript changer = SceneKit.obj("CameraChanger").AddComponent<CameraChangerScript>();
		changer.ac = rig.AddComponent<AutoCam>();

		WaypointArrow3DRef arrowRef = SceneKit.obj("WaypointArrow").AddComponent<WaypointArrow3DRef>();
		arrowRef.arrow = SceneKit.primitive(PrimitiveType.Cube, "Arrow", arrowRef.transform, Vector3.zero).AddComponent<WaypointArrow3D>();
		arrowRef.arrow.gameObject.SetActive(false);

		// The object is marked as an asset before its components are added, so the trigger sphere
		// and TriggerWaypoint belong to the prefab the ref holds.
		GameObject target = SceneKit.prefab(SceneKit.obj("TriggerWaypoint"));
		SphereCollider sc = target.AddComponent<SphereCollider>();
		sc.isTrigger = true;
		SceneKit.obj("WaypointTriggerRef").AddComponent<WaypointTriggerRef>().prefab = target.AddComponent<TriggerWaypoint>();
	}

	static ButtonExt pedal(string name, GameObject canvas)
	{
		return SceneKit.image(name, canvas.transform).gameObject.AddComponent<ButtonExt>();
	}

	/// <summary>
	/// Spawn points: OldCity, SmallParking and RailwayStation. Targets about 110, 230 and 590 m from
	/// OldCity. Water 2 below the streets.
	/// </summary>
	static void city()
	{
		level(-2f);
		spawn(SpawnLocation.OldCity, new Vector3(20f, 0f, -10f));
		spawn(SpawnLocation.SmallParking, new Vector3(40f, 0f, 10f));
		spawn(SpawnLocation.RailwayStation, new Vector3(-60f, 0f, 80f));
		// From OldCity at (20, 0, -10), TargetNear lies (-20, 0, 110) away, about 112 m; TargetMid
		// is (230, 0, 10) away, about 230 m; TargetFar is (-20, 0, -590) away, about 590 m.
		marker("TargetNear", new Vector3(0f, 0f, 100f));
		marker("TargetMid", new Vector3(250f, 0f, 0f));
		marker("TargetFar", new Vector3(0f, 0f, -600f));
		TrafficContent.addTraffic();
	}

	/// <summary>
	/// Spawn points: Beach and BigParking. Targets about 120, 330 and 500 m from BigParking.
	/// </summary>
	static void harbour()
	{
		level(-1f);
		spawn(SpawnLocation.Beach, new Vector3(-20f, 0f, 5f));
		spawn(SpawnLocation.BigParking, new Vector3(30f, 0f, 30f));
		marker("TargetPier", new Vector3(0f, 0f, 150f));
		marker("TargetWarehouse", new Vector3(-300f, 0f, 0f));
		marker("TargetLighthouse", new Vector3(500f, 0f, 200f));
		EditorToolsContent.addTools();
	}

	/// <summary>
	/// What every level holds: its starter, the water at waterY, a breakable prop, the road
	/// editor's components and an editor-only object.
	/// </summary>
	static void level(float waterY)
	{
		SceneKit.obj("LevelStarter").AddComponent<LevelStarter>();

		GameObject water = SceneKit.obj("WaterManager");
		water.transform.localScale = Vector3.one * 4000f;
		string[] qualities = { "WaterLow", "WaterNormal", "WaterBest" };
		foreach (string q in qualities)
		{
			GameObject w = SceneKit.obj(q, water.transform);
			SceneKit.obj("SurfaceAbove", w.transform);
			SceneKit.obj("SurfaceBelow", w.transform);
		}
		WaterManager wm = water.AddComponent<WaterManager>();
		wm.waterCollision = SceneKit.obj("WaterCollisionPlane", water.transform);
		// GetChild(0) is WaterLow only because the three quality objects are created before
		// WaterCollisionPlane, which becomes child 3; changing the creation order changes which
		// water starts active.
		wm.activeWater = water.transform.GetChild(0).gameObject;
		// This object is left unparented, so its y is the world water height and the manager's
		// 4000 scale does not apply; City passes -2 and Harbour -1.
		SceneKit.obj("WaterLevel", null, new Vector3(0f, waterY, 0f)).AddComponent<WaterManagerYSource>();

		GameObject lamp = SceneKit.primitive(PrimitiveType.Cylinder, "Lamppost", null, new Vector3(6f, 1f, 12f));
		lamp.AddComponent<Rigidbody>();
		lamp.AddComponent<PropBreakForce>();

		GameObject roads = SceneKit.obj("RoadSystem");
		roads.AddComponent<GSDRoadSystem>();
		GameObject road = SceneKit.obj("Road", roads.transform);
		road.AddComponent<GSDRoad>();
		road.AddComponent<GSDSplineC>();
		road.AddComponent<GSDSplineF>();
		road.AddComponent<GSDSplineI>();
		SceneKit.obj("Node", road.transform).AddComponent<GSDSplineN>();
		SceneKit.obj("Terrain").AddComponent<GSDTerrain>();
		GameObject barrier = SceneKit.primitive(PrimitiveType.Cube, "Barrier", null, new Vector3(-6f, 0.5f, 20f));
		barrier.AddComponent<Rigidbody>();
		barrier.AddComponent<GSDRigidBody>();

		SceneKit.obj("EditorNote").AddComponent<RemoveInGame>();
	}

	static void spawn(SpawnLocation location, Vector3 position)
	{
		SceneKit.obj("Spawn" + location, null, position).AddComponent<SpawnPoint>().location = location;
	}

	static void marker(string name, Vector3 position)
	{
		SceneKit.obj(name, null, position).AddComponent<MarkerRandomTarget>();
	}

	/// <summary>
	/// A placeholder AutoCar: a body and four Tire_* wheels.
	/// </summary>
	static AutoCar autoCar()
	{
		GameObject car = SceneKit.obj("AutoCar");
		SceneKit.primitive(PrimitiveType.Cube, "Body", car.transform, new Vector3(0f, 0.8f, 0f)).transform.localScale = new Vector3(1.8f, 1f, 4f);
		string[] tires = { "Tire_Front_Left", "Tire_Front_Right", "Tire_Rear_Left", "Tire_Rear_Right" };
		for (int i = 0; i < 4; i++)
		{
			// Unlike on the player car, even indices go left here (x -0.8), matching the Left,
			// Right order of the names; z is 1.3 for the first two tyres and -1.3 for the rear
			// pair.
			GameObject tire = SceneKit.primitive(PrimitiveType.Cylinder, tires[i], car.transform, new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.4f, i < 2 ? 1.3f : -1.3f));
			// The rotation turns the cylinder's length axis sideways into an axle. Unity's
			// cylinder is 1 wide and 2 tall, so the scale gives a tyre 0.8 across and 0.3 thick,
			// and its 0.4 radius meets its 0.4 height to put it on the ground.
			tire.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
			tire.transform.localScale = new Vector3(0.8f, 0.15f, 0.8f);
		}
		return car.AddComponent<AutoCar>();
	}

	static void testAutoCar()
	{
		autoCar().gameObject.AddComponent<AutoCarPlayer>();
	}

	/// <summary>
	/// The car follows a square of 40 m sides around the origin.
	/// </summary>
	static void testFollowPath()
	{
		Polyline line = SceneKit.obj("Path").AddComponent<Polyline>();
		// The corners, in x and z order, are (0,40), (40,40), (40,0) and (0,0): each side is 40 m
		// long and the route runs clockwise seen from above.
		line.points.Add(new Vector3(0f, 0f, 40f));
		line.points.Add(new Vector3(40f, 0f, 40f));
		line.points.Add(new Vector3(40f, 0f, 0f));
		line.points.Add(new Vector3(0f, 0f, 0f));
		AutoCarPath path = autoCar().gameObject.AddComponent<AutoCarPath>();
		path.p = line;

		GameObject canvas = SceneKit.uiObj("CanvasTest", null);
		UITestFollowPath ui = canvas.AddComponent<UITestFollowPath>();
		ui.tg = path;
		ui.txtMaxSpeed = SceneKit.text("MaxSpeed", canvas.transform);
		ui.txtCurSpeed = SceneKit.text("CurSpeed", canvas.transform);
	}
}
