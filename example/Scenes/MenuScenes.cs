/*
 * Registers the main menu scene and three GUI module scenes by name. carPresentation fills a
 * LevelsManager with level definitions, builds a loading screen and the ad object, then creates a
 * CarPresenter and assigns every field it reads: camera, light, car prefabs from car(), wheel and
 * spoiler prefabs, vinyl materials and each menu's objects. Its buttons call presenter methods by
 * name through persistent listeners, so those strings must match methods on CarPresenter. Each
 * module scene builds one canvas whose component holds the window, template item or first reward
 * it works from.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The main menu's scenes: CarPresentation (garage, shop, track and mode choice) and the three GUI
/// modules that CarPresenter loads beside it.
/// </summary>
public static class MenuScenes
{
	public static void register()
	{
		EngineHost.RegisterScene("CarPresentation", carPresentation);
		EngineHost.RegisterScene("Module_GUIWindowYesNoFree", windowYesNoFree);
		EngineHost.RegisterScene("Module_GUIOptions", options);
		EngineHost.RegisterScene("Module_GUIDailyRewards", dailyRewards);
	}

	static void carPresentation()
	{
		// The plates' text writer wakes before any car does.
		obj("AddTextToTexture").AddComponent<AddTextToTexture>();

		LevelsManager lm = obj("LevelsManager").AddComponent<LevelsManager>();
		// City and Harbour are scene names that DrivingScenes registers; the editor test level has
		// no spawn location and is the only one marked bRemoveInGame.
		lm.levels = new LevelDef[] {
			level("City", "City", SpawnLocation.OldCity, false),
			level("Editor test level", "EditorTestLevel", SpawnLocation.None, true),
			level("Harbour", "Harbour", SpawnLocation.BigParking, false)
		};

		GameObject loading = uiObj("Loading screen", null);
		text("Loading", uiObj("Loading panel", loading.transform).transform, "Loading...");
		loading.AddComponent<UILoadingScreen>();

		obj("Ads").AddComponent<MyAdsLib>();

		CarPresenter p = obj("CarPresenter").AddComponent<CarPresenter>();
		p.presenterCamera = obj("Presenter camera").AddComponent<Camera>();
		p.presenterCamera.gameObject.tag = "MainCamera";
		p.garageLight = obj("Garage light", null, new Vector3(0, 5, 0)).AddComponent<Light>();
		p.garageBackground = primitive(PrimitiveType.Plane, "Garage background", null, Vector3.zero, material("Garage", Color.gray));
		p.cubemap = new Cubemap();
		p.cubemap.name = "Garage cubemap";

		// car() takes half the body length: Roadster's 1.6 gives a 3.2 m body and Pickup's 2.2 a
		// 4.4 m one.
		p.cars = new CarRenderer[] { car("Roadster", 3000, 1.6f), car("Pickup", 8000, 2.2f) };
		// Each part is built as a scene primitive and then marked as a prefab asset; the two Rim
		// materials share a name and differ only in colour.
		p.wheels = new GameObject[] {
			prefab(primitive(PrimitiveType.Cylinder, "Wheels Classic", null, Vector3.zero, material("Rim", Color.gray))),
			prefab(primitive(PrimitiveType.Cylinder, "Wheels Sport", null, Vector3.zero, material("Rim", Color.white)))
		};
		p.spoilers = new GameObject[] {
			prefab(primitive(PrimitiveType.Cube, "Spoiler Low", null, Vector3.zero, material("Spoiler", Color.white))),
			prefab(primitive(PrimitiveType.Cube, "Spoiler Wing", null, Vector3.zero, material("Spoiler", Color.black)))
		};
		p.vinyls = new Material[] { material("Vinyl Stripes", Color.white), material("Vinyl Flames", Color.yellow) };

		Transform canvas = uiObj("Main menu canvas", null).transform;
		p.mainMenuCanvas = canvas.gameObject;
		p.txt_money = text("Money", canvas);
		p.txt_km = text("Traveled", canvas);
		p.selectedPartName = text("Selected", canvas);

		Transform main = uiObj("Main menu", canvas).transform;
		p.menu_main = main.gameObject;
		// click matches either the object name or the child Text; here the two are the same, so
		// "Daily rewards" works both ways.
		button("Shop", main, p, "clickedShop", "Shop");
		button("Garage", main, p, "clickedGarage", "Garage");
		button("Drive", main, p, "clickedDrive", "Drive");
		button("Daily rewards", main, p, "clickedDailyRewards", "Daily rewards");
		button("Options", main, p, "clickedOptions", "Options");
		p.buttonSpecialBonus = button("Special bonus", canvas, p, "clickedSpecialBonus", "Special bonus").gameObject;

		// The arrows are icons: clicked by name.
		Transform common = uiObj("Common controls", canvas).transform;
		p.menu_commonControls = common.gameObject;
		button("Back", common, p, "clickedMainMenu", "Back");
		p.btPrevCar = button("Left", common, p, "clickedPrevCar").gameObject;
		p.btNextCar = button("Right", common, p, "clickedNextCar").gameObject;
		// Play and Special bonus sit directly on the canvas, not under any of the menu objects.
		p.btPlay = button("Play", canvas, p, "clickedPlay", "Play");

		Transform shop = uiObj("Shop menu", canvas).transform;
		p.menu_shop = shop.gameObject;
		button("Buy", shop, p, "showConfirmDialogForCurrentItem", "Buy");

		// Pressing the lock asks to buy what it locks; its text is the price.
		GameObject lockIcon = image("Lock", canvas).gameObject;
		// The lock is an Image with no Button, so the click command cannot press it; the down and
		// up commands reach its pointer handlers.
		lockIcon.AddComponent<LockedIcon>();
		p.menu_lockedItem = lockIcon;
		// The price Text is a direct child, so find can also locate the lock by the price it
		// shows.
		p.txt_lockedItem = text("Price", lockIcon.transform);

		Transform garage = uiObj("Garage menu", canvas).transform;
		p.menu_garage = garage.gameObject;
		p.bt_garage_colors = button("Colors", garage, p, "clickedModeColor", "Colors").gameObject;
		p.bt_garage_windows = button("Windows", garage, p, "clickedModeWindows", "Windows").gameObject;
		p.bt_garage_wheels = button("Wheels", garage, p, "clickedModeWheels", "Wheels").gameObject;
		p.bt_garage_spoilers = button("Spoilers", garage, p, "clickedModeSpoilers", "Spoilers").gameObject;
		p.bt_garage_vinyls = button("Vinyls", garage, p, "clickedModeVinyls", "Vinyls").gameObject;
		p.bt_garage_hydros = button("Hydraulics", garage, p, "clickedModeHydra", "Hydraulics").gameObject;
		p.bt_garage_plates = button("Plates", garage, p, "clickedModePlates", "Plates").gameObject;
		p.btPrevMod = button("Prev", garage, p, "clickedPrevMod").gameObject;
		p.btNextMod = button("Next", garage, p, "clickedNextMod").gameObject;
		p.colorChooser = colorPicker("Color picker", garage);
		// Both pickers are placed at local (0, 300) in the garage menu, one over the other.
		p.colorChooserForSelectableParts = colorPicker("Part color picker", garage);
		p.field_plate = uiObj("Plate", garage);
		// The field's own object has no Text; its text component is the Plate text child, and each
		// change of value calls onTextFieldPlateChanged on the presenter.
		InputField plate = p.field_plate.AddComponent<InputField>();
		plate.textComponent = text("Plate text", p.field_plate.transform);
		plate.onValueChanged.AddPersistentListener(p, "onTextFieldPlateChanged");

		Transform race = uiObj("Race menu", canvas).transform;
		p.menu_race = race.gameObject;
		p.trackImage = uiObj("Minimap", race).AddComponent<RawImage>();
		p.txtRaceModeContainer = uiObj("Mode info", race);
		p.txtRaceMode_title = text("Mode title", p.txtRaceModeContainer.transform);
		p.txtRaceMode_desc = text("Mode description", p.txtRaceModeContainer.transform);
	}

	static LevelDef level(string displayName, string fileName, SpawnLocation spawn, bool editorOnly)
	{
		LevelDef l = new LevelDef();
		l.displayName = displayName;
		l.fileName = fileName;
		l.spawnLocation = spawn;
		l.bRemoveInGame = editorOnly;
		// Each minimap is a 16 x 16 black texture named after its file, e.g. "City minimap".
		l.miniMap = texture(16, 16, Color.black);
		l.miniMap.name = fileName + " minimap";
		return l;
	}

	/// <summary>
	/// A shop car prefab: a body of primitives with the materials CarRenderer looks for by name.
	/// </summary>
	static CarRenderer car(string name, int price, float length)
	{
		GameObject g = obj(name);
		CarRenderer cr = g.AddComponent<CarRenderer>();
		cr.carName = name;
		cr.carPrice = price;
		GameObject body = primitive(PrimitiveType.Cube, "Body", g.transform, new Vector3(0, 0.5f, 0), material("CarBody", Color.white));
		// For Roadster (length 1.6) the body is 3.2 long and spans z -1.6 to 1.6, so the plate and
		// back lights placed at z -length sit on its rear face.
		body.transform.localScale = new Vector3(1.4f, 0.6f, 2 * length);
		// A car model's body carries its collider.
		Object.DestroyImmediate(body.GetComponent<BoxCollider>());
		body.AddComponent<MeshCollider>();
		primitive(PrimitiveType.Cube, "Windows", g.transform, new Vector3(0, 1f, -0.2f), material("CarWindow", Color.black)).transform.localScale = new Vector3(1.2f, 0.4f, length);
		primitive(PrimitiveType.Quad, "License plate", g.transform, new Vector3(0, 0.4f, -length), material("CarPlate", Color.white));
		primitive(PrimitiveType.Cube, "Back lights", g.transform, new Vector3(0, 0.6f, -length), material("BackLights", Color.red)).transform.localScale = new Vector3(1.3f, 0.1f, 0.05f);
		prefab(g);
		return cr;
	}

	/// <summary>
	/// A colour picker: top left corner at its position, 256 x 128, over a hue gradient texture.
	/// </summary>
	static GameObject colorPicker(string name, Transform parent)
	{
		GameObject g = uiObj(name, parent);
		g.transform.localPosition = new Vector3(0, 300, 0);
		((RectTransform)g.transform).sizeDelta = new Vector2(256, 128);
		RawImage img = g.AddComponent<RawImage>();
		g.AddComponent<SimplestColorPicker>().tex = hues();
		// The RawImage shows the same texture object that the picker holds.
		img.texture = g.GetComponent<SimplestColorPicker>().tex;
		return g;
	}

	/// <summary>
	/// Placeholder art: the hues from red (left) through green and blue back to red, 64 x 8.
	/// </summary>
	static Texture2D hues()
	{
		Texture2D t = new Texture2D(64, 8);
		t.name = "Hues";
		for (int x = 0; x < 64; x++)
		{
			// h runs from 0 to 5.90625 across the width; its integer part i picks one of six hue
			// segments and f is the position within that segment. For example, x 16 gives h 1.5, i
			// 1, f 0.5 and the colour (0.5, 1, 0), while x 0 gives pure red. Because x stops at
			// 63, i never exceeds 5.
			float h = x * 6f / 64;
			int i = (int)h;
			float f = h - i;
			Color[] c = { new Color(1, f, 0), new Color(1 - f, 1, 0), new Color(0, 1, f), new Color(0, 1 - f, 1), new Color(f, 0, 1), new Color(1, 0, 1 - f) };
			for (int y = 0; y < 8; y++)
				t.SetPixel(x, y, c[i]);
		}
		// SetPixel changes take effect only after Apply.
		t.Apply();
		return t;
	}

	static void windowYesNoFree()
	{
		GameObject canvas = uiObj("YesNoFree canvas", null);
		UICanvasYesNoFree ui = canvas.AddComponent<UICanvasYesNoFree>();
		GameObject window = image("Dialog", canvas.transform).gameObject;
		WindowYesNoFree w = window.AddComponent<WindowYesNoFree>();
		ui.menu_yesNoFree = window;
		ui.text_yesNoFree = text("Message", window.transform);
		w.button_yes = button("Yes", window.transform, w, "clickedYes", "Yes").gameObject;
		// button() adds the label as the button's only child, so child 0 is the Yes label's Text.
		w.txtYes = w.button_yes.transform.GetChild(0).GetComponent<Text>();
		w.button_no = button("No", window.transform, w, "clickedNo", "No").gameObject;
		w.button_watchAdd = button("Watch ad", window.transform, w, "clickedFree", "Watch ad").gameObject;
		// Saved hidden: it opens when asked.
		window.SetActive(false);
	}

	static void options()
	{
		GameObject canvas = uiObj("Options canvas", null);
		UIOptionsMenu menu = uiObj("Options menu", canvas.transform).AddComponent<UIOptionsMenu>();
		canvas.AddComponent<UICanvasOptions>().menu_options = menu;
		// The template item: a label and a dropdown showing its choice.
		GameObject item = uiObj("Option", menu.transform);
		menu.pfbItem = item.AddComponent<UIOptionsItem>();
		menu.pfbItem.txt = text("Label", item.transform);
		// The Dropdown sits on the item itself. The pick command finds an item by its Label text,
		// because label() takes the first direct child that has a Text, and then sets the
		// Dropdown's value.
		menu.pfbItem.dd = item.AddComponent<Dropdown>();
		menu.pfbItem.dd.captionText = text("Choice", item.transform);
	}

	static void dailyRewards()
	{
		GameObject canvas = uiObj("Daily rewards canvas", null);
		GameObject window = image("Daily rewards window", canvas.transform).gameObject;
		WindowDailyRewards w = window.AddComponent<WindowDailyRewards>();
		canvas.AddComponent<UICanvasDailyRewards>().window_dailyRewards = w;
		w.txtNextReward = text("Next reward", window.transform);
		// The first reward; the window clones the other days from it.
		Transform row = uiObj("Rewards", window.transform).transform;
		GameObject first = image("Reward", row).gameObject;
		// This is built with image() plus an added Button instead of SceneKit.button, so its
		// listener is wired here. The click command finds it by its "Day 1" text, the first child
		// Text.
		DailyReward r = first.AddComponent<DailyReward>();
		r.txtLabel = text("Day", first.transform, "Day 1");
		r.txtValue = text("Coins", first.transform);
		r.iconType = image("Coin icon", first.transform);
		r.iconLock = image("Lock icon", first.transform);
		first.AddComponent<Button>().onClick.AddPersistentListener(r, "onClicked");
		w.firstReward = r;
		button("Close", window.transform, w, "onClickedCloseDailyRewards", "Close");
	}
}
