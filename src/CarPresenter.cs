/*
 * Runs the main-menu scene. It shows one preview car at the world origin with a camera orbiting
 * it, and routes button clicks between the main, shop, garage, race-selection and daily-rewards
 * menus. setMenu switches panels and rebuilds the view from the stored indices. setState switches
 * garage tabs, but first calls checkForColorChange so an unpaid preview raises a yes/no dialog
 * instead. Previewed colours, parts and plate text live only on carRenderer until
 * tryBuySelectedColor, tryBuyCurrentItem or adHandlerFree writes them to PlayerCars, and
 * onWindowYesNoFree_No puts the saved values back. postLevelLoad starts levelPostLoader, which
 * spreads race setup over several frames and enables car physics last.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// A single MonoBehaviour holds all menu state. The cur* indices may be stepped past either end by
/// the arrow handlers, because each setup method wraps them back into range.
/// </summary>
public class CarPresenter : MonoBehaviour {

	public Light garageLight;
	public GameObject garageBackground;
	public GameObject buttonSpecialBonus;
	public TextToTexture ttt;
	/// <summary>
	/// Fixed camera elevation in degrees, used by updateCameraAnimation: with radius 4, height =
	/// sin(30°)·4 = 2.
	/// </summary>
	private float pitch = 30.0f;
	public float radius = 4.0f;
	/// <summary>
	/// The only instantiated preview car. setupPlayerCar and setupShopCar destroy it before making
	/// a new one, and carRenderer always points at its CarRenderer.
	/// </summary>
	private GameObject car;
	private CarRenderer carRenderer;
	/// <summary>
	/// Current garage tab. The dialog callbacks and checkForColorChange read it to decide which
	/// part a purchase or revert applies to.
	/// </summary>
	private MenuState state;
	private float yaw;
	private Vector3 camPos;
	/// <summary>
	/// Index into cars (the shop prefabs), while curPlayerCar indexes the player's owned cars in
	/// PlayerCars.
	/// </summary>
	private int curShopCar;
	/// <summary>
	/// curTrack indexes LevelsManager levels, and curMode indexes curLevelGameModes, which is
	/// rebuilt for each track.
	/// </summary>
	private int curTrack;
	private int curMode;
	private int curPlayerCar;

	public Text txtRaceMode_title;
	public Text txtRaceMode_desc;
	public GameObject txtRaceModeContainer;

	/// <summary>
	/// The Free button plays a reward video; bBuyingColor still holds the value set when the dialog
	/// opened, and adHandlerFree uses it to pick what to save.
	/// </summary>
	internal void onWindowYesNoFree_Free (MessageBoxType msgType) {
		UICanvasYesNoFree.Singleton.hideYesNoFree ();
		MyAdsLib.showRewardVideo (adHandlerFree);
	}

	/// <summary>
	/// A finished video pays for the previewed change: it is saved as tryBuySelectedColor and
	/// tryBuyCurrentItem save it, without coins. Any other result leaves it unpaid.
	/// </summary>
	void adHandlerFree (MyAdResult r) {
		// A failed ad shows a message and then also falls into the return below, so nothing is
		// saved.
		if (r == MyAdResult.Failed) {
			UICanvasYesNoFree.Singleton.showMenuInfoBox (WindowYesNoFreeSource.Garage, "Ad not available right now, please try again later.");
		}
		if (r != MyAdResult.Finished) {
			return;
		}
		if (!bBuyingColor) {
			// only the plate text is offered for an ad besides colours
			PlayerCars.savePlayerCarPlates (curPlayerCar, carRenderer.platesText);
		} else if (state == MenuState.Colors) {
			PlayerCars.savePlayerCarColor (curPlayerCar, carRenderer.bodyMat.color);
		} else if (state == MenuState.Spoilers) {
			PlayerCars.savePlayerCarSpoilerColor (curPlayerCar, carRenderer.spoilerMat.color);
		} else if (state == MenuState.Windows) {
			PlayerCars.savePlayerCarWindowsColor (curPlayerCar, carRenderer.windowsMat.color);
		} else if (state == MenuState.Plates) {
			PlayerCars.savePlayerCarPlateColor (curPlayerCar, carRenderer.platesMat.color);
		} else if (state == MenuState.Vinyls) {
			PlayerCars.savePlayerCarVinylColor (curPlayerCar, carRenderer.vinylMat.color);
		}
	}

	/// <summary>
	/// Returns to the main menu only if daily rewards is still the active menu; if the user already
	/// navigated elsewhere nothing changes.
	/// </summary>
	internal void onDailyRewardsClosed(){
		if( curMenu == MenuType.DailyRewards ){
			setMenu (MenuType.Main);
		}
	}

	/// <summary>
	/// instance is set before the module scenes load. SceneManager.LoadScene finishes on a later
	/// frame, which is why setMenu and clickedOptions check the module singletons for null.
	/// </summary>
	private void Awake(){

		Settings.onSceneLoaded ();
		TimeScaleControl.OnCarPresenterAwake ();

		instance = this;
		SceneManager.LoadScene ("Module_GUIWindowYesNoFree", LoadSceneMode.Additive);
		SceneManager.LoadScene ("Module_GUIOptions", LoadSceneMode.Additive);
		SceneManager.LoadScene ("Module_GUIDailyRewards", LoadSceneMode.Additive);

		refreshTextTraveledKM ();
	}

	public Cubemap cubemap;
	public CarRenderer[] cars;
	public GameObject[] wheels;
	public GameObject[] spoilers;
	public Material[] vinyls;
	public GameObject colorChooser;
	public GameObject colorChooserForSelectableParts;
	public GameObject btNextMod;
	public GameObject btPrevMod;
	public GameObject btNextCar;
	public GameObject btPrevCar;
	public GameObject bt_garage_wheels;
	public GameObject bt_garage_spoilers;
	public GameObject bt_garage_vinyls;
	public GameObject bt_garage_colors;
	public GameObject bt_garage_windows;
	public GameObject bt_garage_hydros;
	public GameObject bt_garage_plates;
	public GameObject bt_privacy;


	/// <summary>
	/// Five body colours for shop previews, picked by getColorForIndex: shop car 7 gets index 7 % 5
	/// = 2, blue.
	/// </summary>
	private Color[] shopCarColors = new Color[] {
		Color.red,Color.green,Color.blue,Color.cyan,Color.gray
	};
	public Text selectedPartName;
	public GameObject menu_garage;
	public GameObject menu_shop;
	public GameObject menu_main;
	public GameObject menu_commonControls;
	public GameObject menu_race;
	public GameObject mainMenuCanvas;
	public GameObject menu_lockedItem;
	public Text txt_lockedItem;

	public Text txt_money;
	public Text txt_km;

	public RawImage trackImage;
	public Button btPlay;
	public GameObject field_plate;
	/// <summary>
	/// Holds the enum's default value until Start calls setMenu(Main).
	/// </summary>
	MenuType curMenu;
	public List<GameModeDef> curLevelGameModes;
	/// <summary>
	/// These statics persist across scene loads. levelPostLoader reads selectedGameModeDef and
	/// selectedLevelDef, and clickedPlay reads selectedLevelName.
	/// </summary>
	public static GameModeDef selectedGameModeDef;
	private static string selectedLevelName;
	private static LevelDef selectedLevelDef;
	/// <summary>
	/// True while levelPostLoader runs; clickedPlay ignores presses while it is set.
	/// </summary>
	public static bool bChangingLevel;
	private Color originalTuningButtonsColor;
	private Color activeTuningButtonColors;

	void Start(){

		// The wheels button colour is the baseline for all seven tuning buttons. The active
		// variant keeps its alpha but sets RGB to white, e.g. (0.2, 0.4, 0.8, 0.5) becomes (1, 1,
		// 1, 0.5).
		originalTuningButtonsColor = bt_garage_wheels.GetComponent<Image> ().color;
		activeTuningButtonColors = originalTuningButtonsColor;
		activeTuningButtonColors.r = 1;
		activeTuningButtonColors.g = 1;
		activeTuningButtonColors.b = 1;

		// With owned cars, the last viewed one is restored from the "SelectedCar" key; an
		// out-of-range value is wrapped by setupPlayerCar. Otherwise the first shop car is shown.
		if (PlayerCars.getPlayerCarsCount () > 0) {
			int sel = PlayerPrefs.GetInt ("SelectedCar");
			setupPlayerCar (sel);
		} else {
			setupShopCar (0);
		}

		// Main is set after a car exists; setMenu does not rebuild the car for Main, so the car
		// built above stays on screen.
		setMenu (MenuType.Main);

		refreshMoneyDisplay ();
		refreshTextTraveledKM ();
	}

	// the selected game mode def can be null if the level start through the Unity engine
	public static void makeSureThatSelectedGameModeDefIsNotNull(){
		// Falls back to the first game mode in LevelsManager; stays null if there is no
		// LevelsManager.
		if (selectedGameModeDef == null && (LevelsManager.Singleton!=null)) {
			selectedGameModeDef = LevelsManager.Singleton.gameModes [0];
		}
	}

	/// <summary>
	/// Wraps the index at both ends: with 3 levels, -1 becomes 2 and 3 becomes 0. It refreshes
	/// curLevelGameModes for the chosen level, so setupMode must only run after this.
	/// </summary>
	private void setupTrack(int i){
		if (i < 0) {
			i = LevelsManager.getLevelsCount () - 1;
		}
		if (i >= LevelsManager.getLevelsCount ()) {
			i = 0;
		}
		curTrack = i;

		// The track view shows the minimap and hides the mode description; setupMode does the
		// reverse.
		txtRaceModeContainer.gameObject.active = false;
		
		trackImage.enabled = true;
        trackImage.gameObject.active = true;

		selectedLevelDef = LevelsManager.Singleton.levels [i];
        trackImage.texture = selectedLevelDef.miniMap;
        selectedPartName.text = selectedLevelDef.displayName;
        selectedPartName.gameObject.active = true;

        selectedLevelName = selectedLevelDef.fileName;

        curLevelGameModes = LevelsManager.Singleton.getGameModesForLevel (i);
		txtRaceMode_desc.text = string.Empty;
		txtRaceMode_title.text = string.Empty;
    }

	/// <summary>
	/// Wraps over this track's mode list. curMode is kept across track changes, so a stored 4 on a
	/// track with 2 modes becomes 0.
	/// </summary>
	private void setupMode(int i){
		if (i < 0) {
			i = curLevelGameModes.Count - 1;
		}
		if (i >= curLevelGameModes.Count) {
			i = 0;
		}
		selectedGameModeDef = curLevelGameModes [i];
		curMode = i;

		txtRaceModeContainer.gameObject.active = true;

		// Only the image component is disabled here; its GameObject stays active.
		trackImage.enabled = false;
        trackImage.gameObject.active = true;
		
		selectedPartName.text = selectedGameModeDef.displayName;
        selectedPartName.gameObject.active = true;

		txtRaceMode_desc.text = selectedGameModeDef.description;
		txtRaceMode_title.text = selectedGameModeDef.displayName;
	}

	/// <summary>
	/// Treats the cached value as metres: 57.8 shows "57 M", and 1234.5 shows 1234.5·0.001 = "1.23
	/// KM".
	/// </summary>
	private void refreshTextTraveledKM(){
		float traveledKM = Settings.cached_Traveled;
		if (traveledKM < 100) {
			txt_km.text = string.Empty + ((int)traveledKM) + " M";
		} else {
			txt_km.text = (traveledKM*0.001f).ToString ("0.00") + " KM";
		}
	}

	/// <summary>
	/// Deactivates every panel and dialog, then enables those for mt. Entering track, mode, garage
	/// or shop re-runs the matching setup from the stored index. For Garage this rebuilds the car
	/// from saved data, which drops any unsaved preview.
	/// </summary>
	private void setMenu(MenuType mt){

		// Kept only for the transition log at the end.
		MenuType lastMenu = curMenu;
		curMenu = mt;

		// Cleared here; the setup calls below write it again for menus that show a name.
		selectedPartName.text = string.Empty;

		// hide all  canvases
		UICanvasDailyRewards.hideDailyRewardsSafe ();
		if (UICanvasYesNoFree.Singleton != null) {
			UICanvasYesNoFree.Singleton.hideYesNoFree ();
		}
		menu_commonControls.active = false;
		menu_shop.active = false;
		menu_main.active=false;
		menu_garage.active=false;
		menu_race.active=false;
		menu_lockedItem.active=false;

		btPlay.gameObject.active=false;
		buttonSpecialBonus.gameObject.active = false;

		if (mt == MenuType.Main) {

			buttonSpecialBonus.gameObject.active = true;
			menu_main.active = true;
		}
		if (mt == MenuType.Race_SelectTrack) {
			menu_race.active=true;
			menu_commonControls.active = true;
			btPlay.gameObject.active=true;
			// clickedPlay tells the Next step from the Play step by curMenu, not by this label.
			btPlay.transform.GetChild(0).GetComponent<Text>().text="Next";
			setupTrack (curTrack);
		}
		if (mt == MenuType.Race_SelectMode) {
            menu_race.active = true;
			menu_commonControls.active = true;
			btPlay.gameObject.active=true;
			btPlay.transform.GetChild(0).GetComponent<Text>().text="Play";
			setupMode (curMode);
		}
		if (mt == MenuType.Garage) {
			menu_garage.active=true;
			menu_commonControls.active = true;
			setupPlayerCar(curPlayerCar);
		}
		if (mt == MenuType.Shop) {
			menu_shop.active=true;
			menu_commonControls.active = true;
			setupShopCar(curShopCar);
		}
		if (mt == MenuType.DailyRewards) {

			UICanvasDailyRewards.showDailyRewardsSafe ();
			menu_commonControls.active = true;
		}

		updateLeftRightButtonsVisibility ();
		Debug.Log ("Transition from " + lastMenu + " to " + curMenu);
	}

	/// <summary>
	/// In the garage the arrows show only with 2 or more owned cars; daily rewards always hides
	/// them, and every other menu, including Main, shows them.
	/// </summary>
	private void updateLeftRightButtonsVisibility(){

		if (curMenu == MenuType.Garage) {
			int carsCount = PlayerCars.getPlayerCarsCount();
			if( carsCount <= 1 ){
				btNextCar.active = btPrevCar.active = false;
			}
			else {
				btNextCar.active = btPrevCar.active = true;
			}
		}
		else if (curMenu == MenuType.DailyRewards) {
			btNextCar.active = btPrevCar.active = false;
		}
		else {
			btNextCar.active = btPrevCar.active = true;
		}  
	}

	/// <summary>
	/// Shop returns the previewed car's price. The garage uses fixed prices: 1000 for spoilers and
	/// wheels, 500 for any other tab. Any other menu gets 500. Plate text is charged 50 separately
	/// in tryBuyCurrentItem.
	/// </summary>
	public int getCurrentItemPrice(){
		if (curMenu == MenuType.Shop) {
			// return the price of the current shop car
			return carRenderer.carPrice;
		} else if (curMenu == MenuType.Garage) {

			// return the price of the currently selected spoiler, wheels, vinyl, or plates
			if (state == MenuState.Spoilers) {
				return 1000;
			} else if (state == MenuState.Wheels) {
				return 1000; 
			} else if (state == MenuState.Vinyls) {
				return 500;
			} else{ // state == MenuState.Plates
				return 500;
			}
		}
		return 500;
	}

	/// <summary>
	/// The money display is refreshed only on a successful purchase.
	/// </summary>
	public bool buyForMoney(int price){

		// if the players has enough money, then substract
		if (PlayerCars.buyForMoney (price)) {
			refreshMoneyDisplay ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so letters come from indices 0 to 25 of
	/// glyphs. When mi equals mx, Range returns mi, so randStr(2, 2, true) yields exactly two
	/// upper-case letters.
	/// </summary>
	public string randStr( int mi, int mx, bool bUpper){
		string s = string.Empty;
		int sz = Random.Range (mi, mx);
		for(int i=0;i<sz;i++){
			s = s + glyphs [Random.Range (0, glyphs.Length)];
		}
		if (bUpper) {
			s = s.ToUpper();
		}
		return s;
	}

	public void showConfirmDialogForCurrentItem(){
		int curItemPrice = getCurrentItemPrice ();

		// Vinyl and plate purchases in the garage keep the generic noun "item".
		string whatAmIBuying = "item";
		if (curMenu == MenuType.Shop) {
			whatAmIBuying = "car";
		} else if (curMenu == MenuType.Garage) {
			if (state == MenuState.Spoilers) {
				whatAmIBuying = "spoiler";
			}
			if (state == MenuState.Wheels) {
				whatAmIBuying = "wheels";
			}
		}

		string def = "Do you really want to buy this " + whatAmIBuying + " for " 
			+ curItemPrice + "C?";

		// Cleared so a Yes answer goes to tryBuyCurrentItem rather than tryBuySelectedColor.
		this.bBuyingColor = false;
		UICanvasYesNoFree.Singleton.showMenuYesNoFree (WindowYesNoFreeSource.Garage, def, false);
    }

    public static CarPresenter instance = null;

    /// <summary>
    /// An info box only needs closing. Any other dialog is a purchase, dispatched on the flag set
    /// when it was opened.
    /// </summary>
    internal void onWindowYesNoFree_Yes (MessageBoxType msgType) {
		if (msgType == MessageBoxType.Info) {

			UICanvasYesNoFree.Singleton.hideYesNoFree();

		} else {

			// YES - Buying
			UICanvasYesNoFree.Singleton.hideYesNoFree();

			if (bBuyingColor) {
				// has color to buy
				this.tryBuySelectedColor ();

			} else {
				// has the use bought a model mod?
				tryBuyCurrentItem ();
			}
		}
    }

    /// <summary>
    /// Declining the coin-for-ad offer leaves the car alone. Declining a garage purchase resets the
    /// current tab's preview to the stored values. For spoilers and vinyls only the colour is
    /// reset; checkForColorChange already reverted unowned parts.
    /// </summary>
    internal void onWindowYesNoFree_No(MessageBoxType msgType, WindowYesNoFreeSource lastSrc) {
		UICanvasYesNoFree.Singleton.hideYesNoFree();

		if (lastSrc == WindowYesNoFreeSource.MoneyForAd) {
			return;
		}

        // NO - not buying, so back to the current storage state
        if ((state == MenuState.Colors)) {
			setupCarBodyColor( PlayerCars.getCarColor(curPlayerCar) );
		} else if (state == MenuState.Spoilers) {
			setupCarSpoilerColor ( PlayerCars.getCarSpoilerColor(curPlayerCar) );
		} else if (state == MenuState.Windows) {
			setupCarWindowsTint ( PlayerCars.getCarWindowsColor(curPlayerCar) );
		} else if (state == MenuState.Vinyls) {
			setupCarVinylColor ( PlayerCars.getCarVinylColor(curPlayerCar) );
		} else if (state == MenuState.Plates) {
			setupCarPlateText ( PlayerCars.getCarPlateText(curPlayerCar) );
			setupCarPlateColor ( PlayerCars.getCarPlateColor(curPlayerCar) );
			// setupCarPlateText only changes the renderer, so the input field is synced
			// separately.
			field_plate.GetComponent<InputField> ().text = carRenderer.platesText;
		}
    }

	public void resetGarageButtonColor(GameObject go, Color c){
		Image im = go.GetComponent<Image> ();
		im.color = c;
	}

	/// <summary>
	/// Clears the highlight from all seven tuning buttons; setState then highlights the one for the
	/// new tab.
	/// </summary>
	public void resetGarageButtonsColor(Color c){
		this.resetGarageButtonColor (bt_garage_colors, c);
		this.resetGarageButtonColor (bt_garage_hydros, c);
		this.resetGarageButtonColor (bt_garage_plates, c);
		this.resetGarageButtonColor (bt_garage_spoilers, c);
		this.resetGarageButtonColor (bt_garage_vinyls, c);
		this.resetGarageButtonColor (bt_garage_wheels, c);
		this.resetGarageButtonColor (bt_garage_windows, c);
	}

	/// <summary>
	/// Shop buys the previewed car. In the garage the tab decides which part is bought; the tab ifs
	/// are separate, but state holds one value, so at most one runs. On a shortfall a message shows
	/// and nothing is saved.
	/// </summary>
	public void tryBuyCurrentItem(){

		// if shop page
		if (curMenu == MenuType.Shop) {
			int price = getCurrentItemPrice ();
			if (buyForMoney (price)) {
				// add car to player inv
				addCurrentShopCarToPlayerInv ();
			} else {
				showDontHaveEnoughMoney (price);
			}

		} else if (curMenu == MenuType.Garage) {
			// if garage page
			if (state == MenuState.Spoilers) {
				int price = getCurrentItemPrice ();
				if (buyForMoney (price)) {

					// Marking the spoiler as bought before calling setupCarSpoiler again makes
					// that call treat it as owned, so it saves the index and hides the price tag.
					PlayerCars.setBoughtSpoiler (carRenderer.spoilerMod);
					setupCarSpoiler (carRenderer.spoilerMod);
					if (carRenderer.spoilerMat != null) {

						// save the spoiler's color,
						// if we don't do this, the spoiler will change the color as soon as you buy it
						PlayerCars.savePlayerCarSpoilerColor(curPlayerCar, carRenderer.spoilerMat.color);
						setupCarSpoilerColor (carRenderer.spoilerMat.color);
					}

				} else {
					showDontHaveEnoughMoney (price);
				}
			}
			if (state == MenuState.Wheels) {
				int price = getCurrentItemPrice ();
				if (buyForMoney (price)) {

					PlayerCars.setBoughtWheels (carRenderer.wheelsMod);
					setupCarWheels (carRenderer.wheelsMod);

				} else {
					showDontHaveEnoughMoney (price);
				}
			}
			if (state == MenuState.Vinyls) {
				int price = getCurrentItemPrice ();
				if (buyForMoney (price)) {

					PlayerCars.setBoughtVinyl (carRenderer.vinylMod);
					setupCarVinyl (carRenderer.vinylMod);

				} else {
					showDontHaveEnoughMoney (price);
				}
			}
			if (state == MenuState.Plates) {
				// 50 matches the "Apply car plates change for 50C?" prompt, not
				// getCurrentItemPrice.
				int price = 50;
				if (buyForMoney (price)) {

					// set plate text
					PlayerCars.savePlayerCarPlates (curPlayerCar, carRenderer.platesText);

				} else {
					showDontHaveEnoughMoney (price);
				}
			}
		}
	}

	/// <summary>
	/// The MoneyForAd source makes onWindowYesNoFree_No return before touching the car.
	/// </summary>
	public void clickedSpecialBonus(){

		UICanvasYesNoFree.Singleton.showMenuYesNoFree (WindowYesNoFreeSource.MoneyForAd, 
			"Would you like to get some free COINS for watching a short video ad?", false);
	}

	private void showDontHaveEnoughMoney(int price){
		UICanvasYesNoFree.Singleton.showMenuInfoBox (WindowYesNoFreeSource.Garage, 
			"Sorry, you don't have enough coins. You need to have at least " + price + " coins.");
	}

	/// <summary>
	/// addCar returns the new car's index. The previewed body colour is stored, and a plate like
	/// "QK" plus 100 to 998 (the int range excludes 999) is generated. The view then moves to that
	/// car's garage.
	/// </summary>
	public void addCurrentShopCarToPlayerInv(){

		// add car to player inv
		int playerCarIndex = PlayerCars.addCar (curShopCar);

		PlayerCars.savePlayerCarColor (playerCarIndex, carRenderer.bodyMat.color);

		string newPlate = randStr (2, 2, true) + Random.RandomRange (100, 999);
		PlayerCars.savePlayerCarPlate (playerCarIndex, newPlate);

		// show this car and and customization ui
		curPlayerCar = playerCarIndex;

		// customization ui
		setMenu(MenuType.Garage);
		// setMenu just rebuilt the car from saved data, so checkForColorChange inside setState
		// normally finds nothing to confirm.
		setState (MenuState.Colors);
	}

	/// <summary>
	/// Destroys the old preview first. With no owned cars it returns and leaves car unset.
	/// Otherwise it wraps i, remembers it in PlayerPrefs, spawns the owned car's prefab at the
	/// origin the camera looks at, and reapplies the saved parts, colours and plate.
	/// </summary>
	private void setupPlayerCar(int i){

		if (car != null) {
			Destroy (car);
		}
            
		if (PlayerCars.getPlayerCarsCount () == 0) {
			Debug.Log ("You don't have any cars!");
			return;
		}


		if (i < 0) {
			i = PlayerCars.getPlayerCarsCount () - 1;
		}
		if (i >= PlayerCars.getPlayerCarsCount ()) {
			i = 0;
		}

		curPlayerCar = i;
		PlayerPrefs.SetInt ("SelectedCar", curPlayerCar);

		Debug.Log ("VIEWING PLAYER CAR " + curPlayerCar + " of " + PlayerCars.getPlayerCarsCount ());

		CarDef playerCarDef = PlayerCars.getDef (i);
		car = Instantiate (cars [playerCarDef.carID].gameObject);
		car.transform.position = Vector3.zero;
		car.transform.rotation = Quaternion.identity;
		car.active = true;
		carRenderer = car.GetComponent<CarRenderer> ();

		// restore attribtes from player def

		setupCarVinyl (playerCarDef.vinylMod); // must be called BEFORE setupCarVinylColor(playerCarDef.vinylColor);
		setupCarVinylColor (playerCarDef.vinylColor);

		// When the stored part is owned, the wheel, spoiler and vinyl setups also write its index
		// back to PlayerCars (wheels only while curMenu is Garage).
		setupCarWheels (playerCarDef.wheelsMod);
		setupCarSpoiler (playerCarDef.spoilerMod);
		setupCarBodyColor (playerCarDef.bodyColor);
		setupCarWindowsTint (playerCarDef.windowsTint);
		setupCarSpoilerColor (playerCarDef.spoilerColor);
		setupCarPlateText (playerCarDef.plateText);
		setupCarPlateColor (playerCarDef.plateColor);

		InputField tf = field_plate.GetComponent<InputField> ();
		tf.text = playerCarDef.plateText;

		// Reflective materials are applied last, after every part and colour above has been set.
		carRenderer.setupCarReflectiveBody (cubemap);
		carRenderer.setupCarReflectiveWindows (cubemap);
		carRenderer.setupCarReflectiveSpoiler (cubemap);
	}

	public void setupCarPlateText (string s){
		carRenderer.setPlatesText (s);
	}

	public Color getColorForIndex(int i){
		i = i % shopCarColors.Length;
		return shopCarColors [i];
	}

	/// <summary>
	/// -1 wraps to the last car and the modulo wraps the top: with 6 cars, 6 becomes 0. Each shop
	/// car shows its name, its locked price tag, the first wheels and a palette body colour.
	/// </summary>
	private void setupShopCar(int i){
		
		if (i < 0) {
			i = cars.Length - 1;
		}
		i = i % cars.Length;
		
		curShopCar = i;
		
		if (car != null) {
			Destroy (car);
		}

		car = Instantiate (cars [i].gameObject);
		car.transform.position = Vector3.zero;
		car.transform.rotation = Quaternion.identity;
		car.active = true;
		carRenderer = car.GetComponent<CarRenderer>();

		updateSelectedCarName ();
		updateSelectedItemPrice (true);

		// When reached from setMenu or the arrows, curMenu is Shop, so setupCarWheels only swaps
		// the model and saves nothing.
		setupCarWheels (0);

		setupCarBodyColor (getColorForIndex(i));
	}

	/// <summary>
	/// Shows or hides the lock panel and always refreshes its text, e.g. "1000C" on the spoiler
	/// tab.
	/// </summary>
	private void updateSelectedItemPrice(bool bShow){
		menu_lockedItem.active = bShow;
		txt_lockedItem.text = string.Empty + getCurrentItemPrice ()+"C";
	}

	public void clickedOptions(){

		if (UICanvasOptions.Singleton != null) {
			UICanvasOptions.Singleton.toggleOptions ();
		}
	}

	public void clickedMoreApps(){
	}

	/// <summary>
	/// In the garage, switching cars is blocked while a preview awaits confirmation. The other
	/// menus step their index, and the setup call wraps it.
	/// </summary>
	public void clickedNextCar(){
		if (curMenu == MenuType.Garage) {

			// clicked next car
			if( checkForColorChange() ){
				return;
			}


			curPlayerCar ++;
			setupPlayerCar(curPlayerCar);

		} else if (curMenu == MenuType.Shop) {
			
			curShopCar++;
			setupShopCar(curShopCar);
			
		} else if (curMenu == MenuType.Race_SelectTrack) {
			curTrack++;
			setupTrack(curTrack);
		} else if (curMenu == MenuType.Race_SelectMode) {
            curMode++;
            setupMode(curMode);
        }
	}

	/// <summary>
	/// Letter pool for randStr, 26 lowercase letters.
	/// </summary>
	private const string glyphs = "abcdefghijklmnopqrstuvwxyz"; 


    /// <summary>
    /// On track selection this is the Next step into mode selection. Otherwise it loads the chosen
    /// level as a single scene. It does nothing during a level change or when no track was set up,
    /// and it hides the button so a second press can't start another load.
    /// </summary>
    public void clickedPlay(){
		if (curMenu == MenuType.Race_SelectTrack) {
			setMenu(MenuType.Race_SelectMode);
		} else {

            if (bChangingLevel)
                return;

            if (selectedLevelName == null)
				return;
			
			if (selectedLevelName.Length == 0)
				return;

			this.btPlay.gameObject.active = false;
			
			UILoadingScreen.showLoadingScreen();

			SceneManager.LoadScene (selectedLevelName);
		}
	}

	/// <summary>
	/// Outside track selection clickedPlay loads selectedLevelName, so this reloads the last chosen
	/// level.
	/// </summary>
	internal void restartCurrentLevel(){
		clickedPlay ();
	}

	public void postLevelLoad(){

		UILoadingScreen.showLoadingScreen ();
		Debug.Log ("postLevelLoad called!");

		// Started by name, so renaming levelPostLoader without updating this string stops it from
		// running.
		StartCoroutine ("levelPostLoader");
	}

	/// <summary>
	/// None when no track was picked, as when a level is started directly.
	/// </summary>
	public SpawnLocation getPrefferedSpawnLocation(){
		if (selectedLevelDef != null) {
			return selectedLevelDef.spawnLocation;
		}
		return SpawnLocation.None;
	}

	/// <summary>
	/// Each step is followed by a yield so it runs on a later frame. The additive
	/// Module_CarSimulation load completes on a later frame, which is why two yields pass before
	/// the MyCarInput and CarBridge singletons are looked up.
	/// </summary>
	public IEnumerator levelPostLoader(){
		Debug.Log ("Coro started");

		UILoadingScreen.showLoadingScreen ();
		destroyCarPresenterCameraIfPossible ();
		yield return null;

		// Set after the first yield and cleared at the end; clickedPlay checks it.
		bChangingLevel = true;
		
		if (garageLight != null) {
			garageLight.enabled = false;
			garageLight.gameObject.active = false;
            Destroy(garageLight.gameObject);
        }
		
		if (garageBackground != null) {
			garageBackground.active = false;
            Destroy(garageBackground.gameObject);
        }
		
		makeSureThatSelectedGameModeDefIsNotNull ();
		yield return null;

		SceneManager.LoadScene ("Module_CarSimulation", LoadSceneMode.Additive);
		yield return null;

		yield return null;
		
		mainMenuCanvas.active = false;
		
		// connect the car controller and input router
		if (MyCarInput.Singleton != null) {
			MyCarInput.Singleton.gameObject.active = true;
		} else {
			Debug.Log ("MyCarInput is NULL");
		}
		
		yield return null;

		if (CarBridge.singleton != null) {
			CarBridge.singleton.setVisuals (carRenderer);
		} else {
			Debug.Log ("CarBridge is NULL");
		}
		
		yield return null;

		// spawn location
		SpawnPoint sp = SpawnPoint.findDefaultOrPrefferedSpawnPoint (getPrefferedSpawnLocation ());
		if (sp != null) {
			// Without a spawn point the car bridge keeps whatever position it already has.
			CarBridge.singleton.transform.position = sp.transform.position;
		}

		// Stored so the physics call below and other code can reach the player car through
		// PlayerCarRef.
		PlayerCarRef.cb = CarBridge.singleton;

		yield return null;
		
		yield return null;

		{ // start the game mode
			
			GameObject gm = new GameObject ("GameMode");
			// A mode outside these three cases leaves the "GameMode" object with no mode
			// component.
			switch (selectedGameModeDef.mode) {
			case GameMode.FreeRoam:
				gm.AddComponent<GameModeFreeRoam> ();
				break;
			case GameMode.PackageDelivery:
				gm.AddComponent<GameModePackageDelivery> ();
				break;
			case GameMode.SafeDriving:
				gm.AddComponent<GameModeSafeDriving> ();
				break;
			}

			yield return null;
		}

		// enable controls
		PlayerCarRef.cb.cc.enablePhysics();

		yield return null;
		
		UILoadingScreen.hideLoadingScreen ();

		bChangingLevel = false;
	}

	/// <summary>
	/// Removes the orbiting menu camera; updateCameraAnimation checks for null, so the orbit stops.
	/// </summary>
	private void destroyCarPresenterCameraIfPossible(){
		if (this.presenterCamera != null) {
			presenterCamera.gameObject.active = false;
			Destroy(presenterCamera.gameObject);
		}
	}

	public Camera presenterCamera;

	/// <summary>
	/// In the garage, the Shop test below is false, so only the garage branch runs.
	/// </summary>
	public void clickedPrevCar(){
		
		if (curMenu == MenuType.Garage) {

			// clicked prev car
			if( checkForColorChange() ){
				return;
			}

			curPlayerCar --;
			setupPlayerCar(curPlayerCar);
			
		} 
		if (curMenu == MenuType.Shop) {
			
			curShopCar --;
			setupShopCar(curShopCar);
		} else if (curMenu == MenuType.Race_SelectTrack) {
			curTrack --;
			setupTrack(curTrack);
		} else if (curMenu == MenuType.Race_SelectMode) {
            curMode--;
            setupMode(curMode);
        }
	}

	public void updateSelectedCarName(){
		selectedPartName.text = carRenderer.carName;
	}

	/// <summary>
	/// -1 means no spoiler or no vinyl is fitted; otherwise the part number is shown.
	/// </summary>
	public void updateSelectedPartName(){
		if (state == MenuState.Spoilers) {
			if (carRenderer.spoilerMod == -1) {
				selectedPartName.text = "NO SPOILER";
			}else{
				selectedPartName.text = "SPOILER " + carRenderer.spoilerMod;
			}
		} else if (state == MenuState.Wheels) {
			if (carRenderer.wheelsMod == -1) {
				selectedPartName.text = "DEFAULT";
			}else{
				selectedPartName.text = "WHEELS " + carRenderer.wheelsMod;
			}
		} if (state == MenuState.Vinyls) {
			if (carRenderer.vinylMod == -1) {
				selectedPartName.text = "NONE";
			}else{
				selectedPartName.text = "VINYL " + carRenderer.vinylMod;
			}
		}
	}

	/// <summary>
	/// Updates only the live preview; the text is saved once a purchase or ad is confirmed.
	/// </summary>
	public void onTextFieldPlateChanged(){
		InputField tf = field_plate.GetComponent<InputField> ();
		setupCarPlateText (tf.text);
	}

	/// <summary>
	/// Any tab other than None first checks for a pending paid preview; if a dialog opens, the tab
	/// stays unchanged. setMenu(Garage) then rebuilds the car from saved data before the new tab's
	/// widgets are enabled.
	/// </summary>
	public void setState(MenuState s){
		if (s != MenuState.None) {
			// if state isn't null then we are buying color
			if (checkForColorChange ()) {
				return;
			}

			// player has confirmed the color (if any)
			setMenu(MenuType.Garage);
		}

		MenuState tmpLast = state;

		// by default hide the color chooser
		this.colorChooser.active = false;
		this.colorChooserForSelectableParts.active = false;
		btNextMod.active = false;
		btPrevMod.active = false;
		
		selectedPartName.gameObject.active = false;
		this.field_plate.active = false;

		// hide last selected button
		state = s;
		// All buttons are reset here, and only the matching tab branch below highlights its own
		// button.
		resetGarageButtonsColor (originalTuningButtonsColor);





		if (s == MenuState.Colors) {
			colorChooser.active = true;

			// hide garage lock icon
			menu_lockedItem.active = false;

			resetGarageButtonColor( this.bt_garage_colors, activeTuningButtonColors );

		}
		if (s == MenuState.Windows) {
			colorChooser.active = true;

			// hide garage lock icon
			menu_lockedItem.active = false;

			resetGarageButtonColor( this.bt_garage_windows, activeTuningButtonColors );

		}
		
		if (s == MenuState.Wheels) {
			btNextMod.active = true;
			btPrevMod.active = true;
			selectedPartName.gameObject.active = true;


			setupCarWheels (carRenderer.wheelsMod);
			updateSelectedPartName ();

			resetGarageButtonColor( this.bt_garage_wheels, activeTuningButtonColors );
		}
		
		if( s == MenuState.Vinyls ){

			btNextMod.active = true;
			btPrevMod.active = true;
			selectedPartName.gameObject.active = true;

			// The vinyl colour picker shows only while a vinyl is fitted.
			if (carRenderer.vinylMod == -1) {
				colorChooserForSelectableParts.active = false;
			}else{
				colorChooserForSelectableParts.active = true;
			}

			updateSelectedPartName ();

			resetGarageButtonColor( this.bt_garage_vinyls, activeTuningButtonColors );
		}
		
		if (s == MenuState.Spoilers) {
			btNextMod.active = true;
			btPrevMod.active = true;
			selectedPartName.gameObject.active = true;
			colorChooserForSelectableParts.active = true;

			setupCarSpoiler(carRenderer.spoilerMod);
			updateSelectedPartName ();

			resetGarageButtonColor( this.bt_garage_spoilers, activeTuningButtonColors );

		}
        
		if (s == MenuState.Plates) {
			colorChooserForSelectableParts.active = true;

			// hide garage lock icon
			menu_lockedItem.active = false;

			this.field_plate.active = true;
			InputField tf = field_plate.GetComponent<InputField>();
			tf.text = carRenderer.platesText;

			resetGarageButtonColor( this.bt_garage_plates, activeTuningButtonColors );
		}

		// Colors, Windows and Plates hide the lock panel above; for the part tabs it stays as
		// setupCarWheels, setupCarSpoiler or setupCarVinyl left it.
		this.updateSelectedItemPrice (menu_lockedItem.active);

		Debug.Log ("setState: transition from " + tmpLast + " to " + s);
	}

	public bool ownsCurrentVinyl(){
		return PlayerCars.hasBoughtVinyl(carRenderer.vinylMod);
	}

	public bool ownsCurrentSpoiler(){
		return PlayerCars.hasBoughtSpoiler(carRenderer.spoilerMod);
	}

	/// <summary>
	/// True means the pending purchase is a 15C colour handled by tryBuySelectedColor. False means
	/// a model or plate-text purchase handled by tryBuyCurrentItem, or saved as plate text by
	/// adHandlerFree.
	/// </summary>
	bool bBuyingColor;
	/// <summary>
	/// Compares the preview with the stored values for the current tab. On a difference it opens a
	/// confirmation dialog and returns true, so the caller aborts its navigation. Example: saved
	/// body red and preview blue shows "Apply car body color for 15C?".
	/// </summary>
	public bool checkForColorChange(){
		bBuyingColor = true;

		// garage colors

		if (state == MenuState.Colors) {
			Color prevBodyColor = PlayerCars.getCarColor (curPlayerCar);
			if (prevBodyColor != carRenderer.bodyMat.color) {
				// changed color, show yes/no dialog
				UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.Garage, 
					"Apply car body color for 15C?", true);

				return true;
			}
		}

		if (state == MenuState.Windows) {
			Color prevWindowsColor = PlayerCars.getCarWindowsColor (curPlayerCar);
			if (prevWindowsColor != carRenderer.windowsMat.color) {
				// changed color, show yes/no dialog
				UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.Garage, 
					"Apply car windows color for 15C?", true);
				return true;
			}
		}

		if (state == MenuState.Spoilers) {

			Color prevSpoilerColor = PlayerCars.getCarSpoilerColor (curPlayerCar);

			// An unowned spoiler is silently put back to the stored spoiler and colour, with no
			// dialog, and the check goes on.
			if (!ownsCurrentSpoiler ()) {
				setupCarSpoiler(PlayerCars.getCarSpoilerIndex(curPlayerCar));
				setupCarSpoilerColor(PlayerCars.getCarSpoilerColor(curPlayerCar));
			} else {
				// owns spoiler and has changed color
				if (carRenderer.spoilerMat != null && prevSpoilerColor != carRenderer.spoilerMat.color) {
					// changed color, show yes/no dialog
					UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.Garage, 
						"Apply car spoiler color for 15C?", true);
					return true;
				}
			}
		}

		if (state == MenuState.Vinyls) {

			if (!ownsCurrentVinyl ()) {
				setupCarVinyl(PlayerCars.getCarVinylIndex(curPlayerCar));
				setupCarVinylColor(PlayerCars.getCarVinylColor(curPlayerCar));
			} else {

				Color prevVinylColor = PlayerCars.getCarVinylColor (curPlayerCar);

				// owns vinyl and has changed color
				if (carRenderer.vinylMat != null && prevVinylColor != carRenderer.vinylMat.color) {
					// changed color, show yes/no dialog
					UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.Garage, 
						"Apply car vinyl color for 15C?", true);
					return true;
				}
			}
		}

		if (state == MenuState.Plates) {

			string lastText = PlayerCars.getCarPlateText(curPlayerCar);
			// Plate text is checked before plate colour, so when both changed, the 50C text dialog
			// comes first.
			if( lastText.CompareTo( carRenderer.platesText ) != 0 ){
				UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.Garage, 
					"Apply car plates change for 50C?", true);
				bBuyingColor = false;
				return true;
			}

			// check for color change
			Color prevPlateColor = PlayerCars.getCarPlateColor (curPlayerCar);

			// plates color has changed
			if (carRenderer.platesMat != null && prevPlateColor != carRenderer.platesMat.color) {
				// changed color, show yes/no dialog
				bBuyingColor = true;
				UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.Garage, 
					"Apply car plates color for 15C?", true);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Charges 15 coins for the current tab's colour and saves the material colour. On a shortfall
	/// the preview stays unsaved and false is returned. Tabs without a colour return true without
	/// charging.
	/// </summary>
	private bool tryBuySelectedColor(){
		if ((state == MenuState.Colors)) {
			if( buyForMoney( 15 ) ){
				PlayerCars.savePlayerCarColor (curPlayerCar, carRenderer.bodyMat.color);
			}
			else{
				showDontHaveEnoughMoney( 15 );
				return false;
			}
		} else if (state == MenuState.Spoilers) {
			if( buyForMoney( 15 ) ){
				PlayerCars.savePlayerCarSpoilerColor (curPlayerCar, carRenderer.spoilerMat.color);
			}
			else{
				showDontHaveEnoughMoney( 15 );
				return false;
			}
		} else if (state == MenuState.Windows) {
			if( buyForMoney( 15 ) ){
				PlayerCars.savePlayerCarWindowsColor (curPlayerCar, carRenderer.windowsMat.color);
			}else{
				showDontHaveEnoughMoney( 15 );
				return false;
			}
		}
		else if (state == MenuState.Plates) {
			if( buyForMoney( 15 ) ){
				PlayerCars.savePlayerCarPlateColor (curPlayerCar, carRenderer.platesMat.color);
			}else{
				showDontHaveEnoughMoney( 15 );
				return false;
			}
		}
		else if (state == MenuState.Vinyls) {
			if( buyForMoney( 15 ) ){
				PlayerCars.savePlayerCarVinylColor (curPlayerCar, carRenderer.vinylMat.color);
			}else{
				showDontHaveEnoughMoney( 15 );
				return false;
			}
		}

		return true;
	}

    public void clickedModeWindows()
    {
        setState(MenuState.Windows);
    }

	public void clickedModeVinyls(){
		setState (MenuState.Vinyls);
	}

	public void clickedModeWheels(){
		setState (MenuState.Wheels);
	}

	/// <summary>
	/// setState has no Hydraulics branch, so this tab only hides the other tabs' widgets.
	/// </summary>
	public void clickedModeHydra(){
		setState (MenuState.Hydraulics);
	}

	public void clickedModeSpoilers(){
		setState (MenuState.Spoilers);
	}

	public void clickedModeColor(){
		setState (MenuState.Colors);
	}

	public void clickedModePlates(){
		setState (MenuState.Plates);
	}

	/// <summary>
	/// Wraps over the wheels array at both ends, with no "none" slot: with 4 wheels, -1 becomes 3
	/// and 4 becomes 0. Only in the garage does it save owned wheels or show the price tag for
	/// unowned ones; the colour picker stays hidden on this tab either way.
	/// </summary>
	public void setupCarWheels(int wi){
		Debug.Log ("setupCarWheels: " + wi);

		if (wi < 0) {
			wi = wheels.Length - 1;
		} else if (wi >= wheels.Length) {
			wi = 0;
		}

		GameObject wheelsPref = wheels[wi];

		carRenderer.wheelsMod = wi;
		carRenderer.setWheelsModel(wheelsPref);

		if (curMenu == MenuType.Garage) {
			updateSelectedPartName ();

			// check if wheel has been bought
			if (PlayerCars.hasBoughtWheels (wi)) {
				updateSelectedItemPrice (false);
				
				if (state == MenuState.Wheels) {
					this.colorChooserForSelectableParts.active = false;
				}
				
				PlayerCars.savePlayerCarWheels (curPlayerCar, wi);
			} else {
				updateSelectedItemPrice (true);
				
				if (state == MenuState.Wheels) {
					// can't change color for non-purchased wheels
					this.colorChooserForSelectableParts.active = false;
				}
			}
		}
	}


	public void setupCarSpoilerColor(Color c){
		carRenderer.setSpoilerColor (c);
	}

	public void setupCarPlateColor(Color c){
		carRenderer.setupCarPlateColor (c);
	}

	/// <summary>
	/// Valid values run from -1 (no spoiler) to the last spoiler index: with 3 spoilers, -2 becomes
	/// 2 and 3 becomes -1. No spoiler counts as owned. An owned choice is saved for the current car
	/// in any menu, while an unowned one is only previewed with its price shown.
	/// </summary>
	public void setupCarSpoiler(int si){
		Debug.Log ("setupCarSpoiler: " + si);
		
		if (si < -1) {
			si = spoilers.Length - 1;
		} else if (si >= spoilers.Length) {
			si = -1;
		}

		GameObject prefSpoiler; bool bOwnsNext ;
		if (si < 0) {
			prefSpoiler = null;
			bOwnsNext = true;
		} else {
			prefSpoiler = spoilers[si];
			bOwnsNext = PlayerCars.hasBoughtSpoiler (si);
		}

		if (bOwnsNext) {
			updateSelectedItemPrice(false);

			if (state == MenuState.Spoilers) {
				this.colorChooserForSelectableParts.active = si >= 0;
			}
			PlayerCars.savePlayerCarSpoiler (curPlayerCar, si);
		} else {
			// can't change color for non-purchased spoilers
			if (state == MenuState.Spoilers) {
				this.colorChooserForSelectableParts.active = false;
			}
			updateSelectedItemPrice(true);
		}
		
		// Set before setupSpoiler and updateSelectedPartName, which reads it for the label.
		carRenderer.spoilerMod = si;
		carRenderer.setupSpoiler (prefSpoiler);
		
		updateSelectedPartName ();
	}

	/// <summary>
	/// Same range and wrapping as setupCarSpoiler, with -1 meaning no vinyl, and the same rule of
	/// saving owned choices and only previewing unowned ones.
	/// </summary>
	public void setupCarVinyl(int vi){
		Debug.Log ("setupCarVinyl: " + vi);
		
		if (vi < -1) {
			vi = vinyls.Length - 1;
		} else if (vi >= vinyls.Length) {
			vi = -1;
		}

		Material prefVinyl; bool bOwnsNext ;
		if (vi < 0) {
			prefVinyl = null;
			bOwnsNext = true;
		} else {
			prefVinyl = vinyls[vi];
			bOwnsNext = PlayerCars.hasBoughtVinyl (vi);
		}
		
		if (bOwnsNext) {
			updateSelectedItemPrice(false);

			if (state == MenuState.Vinyls) {
				this.colorChooserForSelectableParts.active = vi >= 0;
			}
			PlayerCars.savePlayerCarVinyl (curPlayerCar, vi);
		} else {
			// can't change color for non-purchased vinyls
			if (state == MenuState.Vinyls) {
				this.colorChooserForSelectableParts.active = false;
			}
			updateSelectedItemPrice(true);
		}

		carRenderer.vinylMod = vi;
		carRenderer.setupVinyl (prefVinyl);
		
		updateSelectedPartName ();
	}

	public void clickedNextMod(){
		if (curMenu == MenuType.Garage) {
			setNextMod();
		}
	}

	public void clickedPrevMod(){
		if (curMenu == MenuType.Garage) {
			setPrevMod();
		}
	}

	/// <summary>
	/// Steps the current tab's part by one; the setup methods wrap the result, so no bounds check
	/// is needed here.
	/// </summary>
	public void setNextMod(){
		if (state == MenuState.Wheels) {
			setupCarWheels(carRenderer.wheelsMod + 1);
		} else if (state == MenuState.Spoilers) {
			setupCarSpoiler (carRenderer.spoilerMod+1);
		} else if (state == MenuState.Vinyls) {
			setupCarVinyl (carRenderer.vinylMod+1);
		}
	}

	public void setPrevMod(){
		if (state == MenuState.Wheels) {
			setupCarWheels(carRenderer.wheelsMod -1);
		} else if (state == MenuState.Spoilers) {
			setupCarSpoiler( carRenderer.spoilerMod-1);
		} else if (state == MenuState.Vinyls) {
			setupCarVinyl( carRenderer.vinylMod-1 );
		}
	}

	public void clickedDrive(){


		setMenu (MenuType.Race_SelectTrack);
	}

	/// <summary>
	/// With no owned cars the garage button opens the shop instead.
	/// </summary>
	public void clickedGarage(){

		if (PlayerCars.getPlayerCarsCount () == 0) {
			// no cars, switch to shop
			setMenu (MenuType.Shop);
		} else {
			setMenu (MenuType.Garage);
			setState (MenuState.Colors);
		}
	}

	public void clickedRate(){
	}

	public void clickedRemoveAds(){
	}

	public void clickedShop(){
		setMenu (MenuType.Shop);
	}

	public void clickedDailyRewards(){

		// show daily rewards
		setMenu (MenuType.DailyRewards);
	}

	/// <summary>
	/// Backs out from mode selection to track selection. In the garage it stays put while a
	/// purchase dialog is open; any other menu returns to Main.
	/// </summary>
	public void clickedMainMenu(){

		if (curMenu == MenuType.Race_SelectMode) {
			setMenu (MenuType.Race_SelectTrack);
			return;
		}
		else if (curMenu == MenuType.Garage) {
			if (checkForColorChange ()) {
				return;
			}
		}

		setMenu (MenuType.Main);
	}

	// debug only function
	public void clickedResetProgress(){
		PlayerPrefs.DeleteKey ("PlayerID");
		PlayerCars.resetProgress ();
		PlayerCars.addMoney (15000);
		refreshMoneyDisplay ();
		setMenu (curMenu);

		SceneManager.LoadScene ("CarPresentation");

	}

	/// <summary>
	/// Yaw grows 10 degrees per second. x and z trace a circle of full radius, and y is fixed at
	/// sin(pitch)·radius: at yaw 0 the camera is at (4, 2, 0) and at yaw 90 at (0, 2, 4), always
	/// aimed at the origin.
	/// </summary>
	private void updateCameraAnimation(){

		if (presenterCamera != null) {

			yaw += Time.deltaTime * 10.0f;
			
			camPos.y = Mathf.Sin (pitch * Mathf.Deg2Rad) * radius;
			camPos.x = Mathf.Cos (yaw * Mathf.Deg2Rad) * radius;
			camPos.z = Mathf.Sin (yaw * Mathf.Deg2Rad) * radius;
			
			presenterCamera.transform.position = camPos;
			presenterCamera.transform.LookAt (Vector3.zero);
		}
	}

	/// <summary>
	/// F2 and F3 switch the car between cubemap-reflective and standard materials, F12 resets
	/// progress, and F4 to F7 add 150, 500, 1500 or 5000 coins.
	/// </summary>
	void Update(){

		updateCameraAnimation ();

		if (Input.GetKeyDown (KeyCode.F2)) {
			carRenderer.setupCarReflectiveBody (cubemap);
			carRenderer.setupCarReflectiveWindows (cubemap);
			carRenderer.setupCarReflectiveSpoiler (cubemap);
		}
		if (Input.GetKeyDown (KeyCode.F3)) {
			carRenderer.setupCarStandardBody();
			carRenderer.setupCarStandardWindows();
			carRenderer.setupCarStandardSpoiler();
		}
		
		if (Input.GetKeyDown (KeyCode.F12)) {
			// reset player car progress
			this.clickedResetProgress();
		}

		if (Input.GetKeyDown (KeyCode.F4)) {
			addMoney (150);
		}
		if (Input.GetKeyDown (KeyCode.F5)) {
			addMoney (500);
		}
		if (Input.GetKeyDown (KeyCode.F6)) {
			addMoney (1500);
		}
		if (Input.GetKeyDown (KeyCode.F7)) {
			addMoney (5000);
		}
	}

	public void addMoney(int c){
		PlayerCars.addMoney (c);
		refreshMoneyDisplay ();
	}

	public void refreshMoneyDisplay(){
		
		int money = PlayerCars.getMoney ();
		txt_money.text = string.Empty + money + "C";
	}

	/// <summary>
	/// Cars without a window material are skipped; setupCarBodyColor below does the same for the
	/// body.
	/// </summary>
	public void setupCarWindowsTint(Color c){
		if (carRenderer.windowsMat != null) {
			carRenderer.windowsMat.color = c;
		}
	}

	public void setupCarVinylColor(Color c){
		carRenderer.setVinylColor (c);
	}

	public void setupCarBodyColor(Color c){
		if (carRenderer.bodyMat != null) {
			carRenderer.bodyMat.color = c;
		}
	}

	/// <summary>
	/// Applies the picker's colour to the current tab's preview only. Nothing is stored until
	/// checkForColorChange's dialog is confirmed, and tabs without a colour ignore the pick.
	/// </summary>
	public void onColorSelected(){

		if (state == MenuState.Windows) {
			setupCarWindowsTint( SimplestColorPicker.lastPickedColor );
		} else if (state == MenuState.Colors) {
			setupCarBodyColor ( SimplestColorPicker.lastPickedColor );
		} else if (state == MenuState.Vinyls) {
			setupCarVinylColor( SimplestColorPicker.lastPickedColor );
		} else if (state == MenuState.Spoilers) {
			setupCarSpoilerColor( SimplestColorPicker.lastPickedColor );
		} else if (state == MenuState.Plates) {
			setupCarPlateColor( SimplestColorPicker.lastPickedColor );
		}
	}
}
