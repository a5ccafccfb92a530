/*
 * Drives the main menu scene through TestHost's text commands (click, key, mouse, down and up,
 * type, pick, frames) and checks both the shown text from show() and what the PlayerCars,
 * PlayerPrefs, Settings and QualitySettings stores hold. Each test builds its own host, directly
 * or through roadsterOwner. In a test that doesn't set a result with
 * Advertisement.SetResultForTest, an ad fails, as the coin bonus test shows. Money figures follow
 * from F7 adding 5000C per press and each purchase's price, so the expected totals below can be
 * traced step by step.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu through the host's scenes: one test a job, then the watch-ad rules the
/// jobs rest on.
/// </summary>
public class MenuTests
{
	// The colour pickers' hue texture: x 130 is cyan, x 10 an orange red.
	static readonly Color cyan = new Color(0, 1, 1);

	/// <summary>
	/// Returns the first CarRenderer found; the tests expect the menu to show a single car.
	/// </summary>
	static CarRenderer shownCar()
	{
		return Object.FindObjectOfType<CarRenderer>();
	}

	/// <summary>
	/// A new player who bought the first shop car (Roadster, 3000C) with F7's 5000C: in the
	/// garage's colours, 2000C left.
	/// </summary>
	static TestHost roadsterOwner()
	{
		// The caller owns the returned host and disposes it.
		TestHost h = new TestHost();
		h.run("key F7", "click Shop", "click Buy", "click Yes");
		return h;
	}

	[Fact]
	public void ShopArrowsWrapBuyingNeedsThePrice()
	{
		using (TestHost h = new TestHost())
		{
			// Left from the first shop car, Roadster, wraps round to Pickup.
			h.run("click Shop", "click Left");
			Assert.Contains("Selected: Pickup", h.show());
			h.run("click Right");
			Assert.Contains("Price: 3000C", h.show());
			h.run("click Buy", "click Yes");
			Assert.Contains("Message: Sorry, you don't have enough coins. You need to have at least 3000 coins.", h.show());
			// Without enough coins the purchase is refused and no car is added.
			Assert.Equal(0, PlayerCars.getPlayerCarsCount());

			h.run("click Ok", "key F7", "click Buy", "click Yes");
			Assert.Contains("Money: 2000C", h.show());
			Assert.Equal(1, PlayerCars.getPlayerCarsCount());
			Assert.True(TestHost.find("Garage menu").activeInHierarchy);
		}
	}

	[Fact]
	public void GarageColorsPreviewThenYesChargesAndSavesNoRestores()
	{
		using (TestHost h = roadsterOwner())
		{
			// The mouse at x 130 over the picker picks cyan; the body shows it as a preview before
			// anything is charged.
			h.run("mouse 130 290", "down Color picker", "up Color picker");
			Assert.Equal(cyan, shownCar().bodyMat.color);
			// Leaving the colours tab with an unsaved change raises the 15C offer.
			h.run("click Windows");
			Assert.Contains("Message: Apply car body color for 15C?", h.show());
			h.run("click Yes");
			Assert.Equal(cyan, (Color)PlayerCars.getCarColor(0));
			// 2000 − 15 = 1985.
			Assert.Contains("Money: 1985C", h.show());

			h.run("click Windows", "mouse 10 290", "down Color picker", "up Color picker", "click Back");
			Assert.Contains("Message: Apply car windows color for 15C?", h.show());
			h.run("click No");
			// No puts the shown windows colour back to the saved one and charges nothing.
			Assert.Equal(PlayerCars.getCarWindowsColor(0), shownCar().windowsMat.color);
			Assert.Contains("Money: 1985C", h.show());

			// The plate colour costs the 15C it is offered for; No puts a changed plate text back.
			h.run("click Plates", "mouse 130 290", "down Part color picker", "up Part color picker", "click Colors");
			Assert.Contains("Message: Apply car plates color for 15C?", h.show());
			h.run("click Yes");
			// 1985 − 15 = 1970.
			Assert.Contains("Money: 1970C", h.show());
			string plate = PlayerCars.getCarPlateText(0);
			h.run("type Plate AB123", "click Colors", "click No");
			Assert.Equal(plate, shownCar().platesText);
			h.run("click Colors");
			// With nothing left unsaved, leaving the tab opens no dialog.
			Assert.False(TestHost.find("Dialog").activeSelf);
		}
	}

	[Fact]
	public void GaragePartsUnownedShowPriceAndLockLockBuysAndSavesPlateTextCosts50()
	{
		using (TestHost h = roadsterOwner())
		{
			// The second F7 brings the money to 7000C; Next selects wheels 1, which is only shown,
			// not owned, until bought.
			h.run("key F7", "click Wheels", "click Next");
			string s = h.show();
			Assert.Contains("Selected: WHEELS 1", s);
			Assert.Contains("Price: 1000C", s);
			Assert.Equal(0, PlayerCars.getDef(0).wheelsMod);

			h.run("down Lock", "click Yes", "click Spoilers", "click Next", "down Lock", "click Yes",
				"click Vinyls", "click Next", "down Lock");
			Assert.Contains("Message: Do you really want to buy this item for 500C?", h.show());
			h.run("click Yes");
			Assert.Equal(1, PlayerCars.getDef(0).wheelsMod);
			Assert.Equal(0, PlayerCars.getCarSpoilerIndex(0));
			Assert.Equal(0, PlayerCars.getCarVinylIndex(0));
			// 7000 − 1000 (wheels) − 500 (vinyl) = 5500, so reaching 4500 puts the spoiler at
			// 1000C.
			Assert.Contains("Money: 4500C", h.show());
			Assert.False(TestHost.find("Lock").activeSelf);

			// The new vinyl's colour is not the saved one: No puts it back, then the plates.
			h.run("click Plates", "click No", "click Plates", "type Plate AB123", "click Wheels");
			Assert.Contains("Message: Apply car plates change for 50C?", h.show());
			h.run("click Yes");
			Assert.Equal("AB123", PlayerCars.getCarPlateText(0));
			// 4500 − 50 = 4450.
			Assert.Contains("Money: 4450C", h.show());
		}
	}

	[Fact]
	public void ProgressKeptOverARestartF12ResetsWith15000()
	{
		using (TestHost h = roadsterOwner())
		{
			// Two F7 presses give 12000C; wheels 1000C and body colour 15C leave 10985, and the
			// expected 2985 after the Pickup makes it 8000C.
			h.run("key F7", "key F7", "click Wheels", "click Next", "down Lock", "click Yes", "click Colors",
				"mouse 130 290", "down Color picker", "up Color picker", "click Back", "click Yes",
				"click Back", "click Shop", "click Right", "click Buy", "click Yes");

			// A save that can't be opened for now is not taken for a missing one and overwritten.
			using (new FileStream(Path.Combine(h.dataDir, "DataFile.dat"), FileMode.Open, FileAccess.Read, FileShare.None))
				h.start("CarPresentation");
			Assert.Equal(2, PlayerCars.getPlayerCarsCount());

			h.start("CarPresentation");
			Assert.Contains("Money: 2985C", h.show());
			Assert.Equal(2, PlayerCars.getPlayerCarsCount());
			// The last bought car is the one shown; Left in the garage returns to the Roadster
			// with its saved colour and wheels.
			Assert.Equal("Pickup", shownCar().carName);
			h.run("click Garage", "click Left");
			Assert.Equal(cyan, shownCar().bodyMat.color);
			Assert.Equal(1, shownCar().wheelsMod);
			Assert.True(PlayerCars.hasBoughtWheels(1));

			h.run("key F12", "frames 3");
			// F12 wipes the progress and starts over with 15000C and no cars.
			Assert.Contains("Money: 15000C", h.show());
			Assert.Equal(0, PlayerCars.getPlayerCarsCount());
		}
	}

	[Fact]
	public void DriveTracksWrapOverInGameLevelsThenModesPlayLoadsTheLevel()
	{
		using (TestHost h = new TestHost())
		{
			h.run("click Drive");
			Assert.Contains("Selected: City", h.show());
			// City is the first track, and its minimap texture is shown with it.
			Assert.Equal("City minimap", TestHost.find("Minimap").GetComponent<RawImage>().texture.name);
			h.run("click Left");
			Assert.Contains("Selected: Harbour", h.show());
			h.run("click Right");
			Assert.Contains("Selected: City", h.show());

			h.run("click Next", "click Left");
			string s = h.show();
			Assert.Contains("Mode title: Safe Driving", s);
			Assert.Contains("Mode description: In this mode you have to reach the target point without damaging your car!", s);
			// Back from the mode list returns to the track selection.
			h.run("click Back");
			Assert.Contains("Selected: City", h.show());

			h.run("click Next");
			// Invoking onClick directly advances no frame, so the loading screen can be checked
			// before the scene load, which the SceneManager stub completes at the next frame.
			TestHost.find("Play").GetComponent<Button>().onClick.Invoke();
			Assert.True(UILoadingScreen.Singleton.gameObject.activeSelf);
			h.run("frames 2");
			Assert.NotNull(TestHost.find("LevelStarter"));
		}
	}

	[Fact]
	public void DailyRewardsFirstTakenNextIn24HoursLockedOneSaysSoCloseBackToMain()
	{
		using (TestHost h = new TestHost())
		{
			h.run("click Daily rewards");
			Assert.Contains("Next reward: Your first reward is waiting for you!", h.show());
			h.run("click Day 1");
			string s = h.show();
			Assert.Contains("Money: 100C", s);
			// Taken a moment ago, the next reward is just under 24 hours away, hence 23:59:5
			// followed by the seconds digit.
			Assert.Matches("Next reward: Next reward in: 23:59:5", s);
			Assert.DoesNotContain("Coins: 100C", s);
			// The next reward to give is Day 2, stored as index 1.
			Assert.Equal(1, PlayerPrefs.GetInt("NextRewardID"));

			h.run("click Day 2");
			Assert.Contains("Message: This reward is not ready yet, please try again later!", h.show());
			h.run("click Ok", "click Close");
			Assert.True(TestHost.find("Main menu").activeSelf);
			Assert.False(TestHost.find("Daily rewards window").activeSelf);
		}
	}

	[Fact]
	public void OptionsStoreEachChoiceShowTheStoredOnesAgain()
	{
		using (TestHost h = new TestHost())
		{
			h.run("click Options", "pick Quality 3", "pick Traffic 0");
			Assert.Equal(3, QualitySettings.GetQualityLevel());
			Assert.Equal(3, PlayerPrefs.GetInt("Quality"));
			Assert.Equal(0, PlayerPrefs.GetInt("Traffic"));

			h.start("CarPresentation");
			h.run("click Options");
			string nl = System.Environment.NewLine;
			string s = h.show();
			// Quality 3 is shown through QualitySettings.names, where index 3 is "High"; Weather,
			// never picked, shows On.
			Assert.Contains("Label: Quality" + nl + "Choice: High", s);
			Assert.Contains("Label: Weather" + nl + "Choice: On", s);
			Assert.Contains("Label: Traffic" + nl + "Choice: Off", s);
		}
	}

	[Fact]
	public void CoinBonusFailedAdSaysSoFinishedAdds100()
	{
		using (TestHost h = new TestHost())
		{
			h.run("click Special bonus", "click Yes");
			Assert.Contains("Message: Ad not available right now, please try again later.", h.show());
			Advertisement.SetResultForTest(ShowResult.Finished);
			h.run("click Ok", "click Special bonus", "click Yes");
			string s = h.show();
			Assert.Contains("Money: 100C", s);
			Assert.Contains("Message: You have received extra coins!", s);
		}
	}

	[Fact]
	public void NormalAdAfterARewardVideoPaysNothingAndCallsNoHandler()
	{
		using (TestHost h = new TestHost())
		{
			// The reward video fails under the default ad result; the level is then started from
			// the menu.
			h.run("click Special bonus", "click Yes", "click Ok", "click Drive", "click Play", "click Play", "frames 40");
			Advertisement.SetResultForTest(ShowResult.Finished);
			string s = h.run("click Pause", "click Options", "show");
			Assert.True(MyAdsLib.LastAdTime >= 0);
			Assert.Equal(0, PlayerCars.getMoney());
			// A normal ad that finishes neither pays the reward nor shows a message, so the
			// earlier reward video's handler is not run again.
			Assert.DoesNotContain("Message:", s);
		}
	}

	[Fact]
	public void F2F3SwitchShadersDistanceShowsMetresThenKm()
	{
		using (TestHost h = new TestHost())
		{
			h.run("key F2");
			Assert.Equal("Legacy Shaders/Reflective/Diffuse", shownCar().bodyMat.shader.name);
			Assert.Equal("Legacy Shaders/Reflective/Diffuse", shownCar().windowsMat.shader.name);
			h.run("key F3");
			Assert.Equal("Standard", shownCar().bodyMat.shader.name);
			Assert.Equal("Standard", shownCar().windowsMat.shader.name);

			Settings.addTraveledStat(57.8f);
			h.start("CarPresentation");
			// 57.8 m is shown as whole metres without rounding up: 57 M.
			Assert.Contains("Traveled: 57 M", h.show());
			Settings.addTraveledStat(1176.2f);
			h.start("CarPresentation");
			// 57.8 + 1176.2 = 1234 m, shown as 1.23 KM.
			Assert.Contains("Traveled: 1.23 KM", h.show());
		}
	}

	[Fact]
	public void WatchAdFinishedSavesTheChangeFreeFailedOrSkippedLeavesItUnpaid()
	{
		using (TestHost h = roadsterOwner())
		{
			h.run("mouse 130 290", "down Color picker", "up Color picker", "click Windows", "click Watch ad");
			// Under the default ad result the ad fails, so the cyan preview is not saved and the
			// body stays red.
			Assert.Equal(Color.red, (Color)PlayerCars.getCarColor(0));

			Advertisement.SetResultForTest(ShowResult.Skipped);
			h.run("click Ok", "click Windows", "click Watch ad");
			Assert.Equal(Color.red, (Color)PlayerCars.getCarColor(0));
			// A skipped ad closes the dialog without saving the change.
			Assert.False(TestHost.find("Dialog").activeSelf);

			Advertisement.SetResultForTest(ShowResult.Finished);
			h.run("click Windows", "click Watch ad");
			Assert.Equal(cyan, (Color)PlayerCars.getCarColor(0));
			h.run("click Plates", "type Plate AB123", "click Colors", "click Watch ad");
			Assert.Equal("AB123", PlayerCars.getCarPlateText(0));
			// Finished ads save the colour and the plate text for free, so the money is still
			// 2000C.
			Assert.Contains("Money: 2000C", h.show());
		}
	}
}
