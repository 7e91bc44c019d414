/*
 * Tests drive the garage level through GameTest's command runner and check the UI text, colours,
 * active flags and saved UserData that result. Each test calls Garage first. It places the main
 * OBB, seeds cash, rating and any extra state, plays the loader's frames and asserts that level 1
 * is open. The Car, Press and Confirm helpers build "click" command strings, and Do runs them so
 * that any error output fails the test. Some tests call Garage a second time on the same data
 * folder to prove that purchases and settings persist between starts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The garage (level 1): car choice and purchases, customizing, settings, stats, like, ad, music, camera, values.</summary>
public class GarageTests : GameTest
{
	/// <summary>
	/// Path prefixes are joined by plain concatenation: L + "Name" gives
	/// "CarsCanvas/ChooseCar/Left/Name", while C holds the car-choice items outside the sliding
	/// left container.
	/// </summary>
	const string CC = "CarsCanvas/ChooseCar", L = CC + "/Left/", C = CC + "/", Pop = "PopUp/Panel/Text", Rows = "Menu/Panels/Settings/Rows/";

	/// <summary>Starts (or restarts, on the same data folder) the game with the main OBB in place, gives cash and rating (and more), then lets the loader open the garage.</summary>
	void Garage(int cash = 0, int rating = 0, System.Action setup = null)
	{
		StartWithMainObb();
		// Cash and rating are added before the loader's frames run, so the garage reads them when
		// it opens; a default of 0 leaves the fresh save as it is.
		UserData.AddCash(cash);
		UserData.AddRating(rating);
		// The setup callback runs at the same point, before the garage opens, so values it writes
		// (stats, volume) are what the garage first shows.
		setup?.Invoke();
		// Seventy frames is the time the loader needs to reach the garage here; the next assert
		// fails if it has not arrived.
		Do("frames 70");
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// Run returns the runner's printed output; the substring check is case-sensitive, so only a
	/// lowercase "error" fails it, and any entry in Engine.Errors fails the test as well.
	/// </summary>
	string Do(params string[] lines)
	{
		string s = Run(lines);
		Assert.DoesNotContain("error", s);
		Assert.Empty(Engine.Errors);
		return s;
	}

	/// <summary>
	/// Each call is its own click on ChooseCarPanel, so Car("ChangeItem 1") sends "click
	/// CarsCanvas/ChooseCar ChooseCarPanel.ChangeItem 1".
	/// </summary>
	void Car(params string[] calls) { foreach (var c in calls) Do("click " + CC + " ChooseCarPanel." + c); }
	/// <summary>
	/// The same entry is pressed twice, as the wheel tests in this document do to open it, and two
	/// frames let its panel appear.
	/// </summary>
	void Press(int id) { Do("click Menu/Carousel Carousel.Pressed " + id, "click Menu/Carousel Carousel.Pressed " + id, "frames 2"); }
	void Confirm() { Do("click PopUp PopUp.BoolConfirm true"); }
	static Color Col(string path) { return Get<Text>(path).color; }

	// Job 9
	[Fact]
	public void CarChoiceShowsTheCarAndBuysItThroughThePopUp()
	{
		Garage(1000, 500);
		Press(1);
		// While the car is only previewed its AI does not drive; GoBack at the end turns driving
		// on.
		Assert.False(Get<CarAIControl>("Coupe").driving);
		Car("ChangeItem 1");
		Assert.Equal("Coupe", Text(L + "Name"));
		// The Coupe needs 400 rating and costs 500, so with 1000 cash and 500 rating both are met.
		Assert.Equal(("400", "500", "5.5"), (Text(C + "Rating"), Text(C + "Price"), Text(L + "Acceleration/Value")));
		// Black marks an affordable price; the shortfall test below shows a lacking value turning
		// red.
		Assert.Equal(Color.black, Col(C + "Price"));
		Assert.Equal("Coupe", Get<AutoCam>("CameraRig").Target.name);
		Car("BuyCurrentItem");
		Assert.True(Active("PopUp/Panel/Bool"));
		Assert.Contains("Cost $500", Text(Pop));
		Confirm();
		// Confirming takes the price: 1000 - 500 = 500 on the top bar.
		Assert.Equal("500", Text("Menu/TopBar/Cash"));
		// An owned car swaps the Buy button for Customize.
		Assert.False(Active(C + "Buy"));
		Assert.True(Active(C + "Customize"));
		Car("GoBack");
		Assert.True(Active("Coupe"));
		Assert.True(Get<CarAIControl>("Coupe").driving);
	}

	[Fact]
	public void PurchasesLowerTheCashAndStayOwnedAfterRestart()
	{
		Garage(5000, 1000);
		Press(1);
		Car("ChangeItem 1", "BuyCurrentItem");
		Confirm();
		Car("RimChooseMode true", "ChangeItem 2", "BuyCurrentItem");
		Confirm();
		Car("DecalChooseMode true", "ChangeItem 3", "BuyCurrentItem");
		Confirm();
		// Coupe 500, rim 2: (5 + 200) / 100 * 100 = 200, decal 3: (5 + 270) / 100 * 100 = 200.
		Assert.Equal("4 100", Text("Menu/TopBar/Cash"));
		// Level 0 is loaded first so that the next Garage call is a full restart through the
		// loader.
		Do("load 0");
		Garage(); // a new start on the same data folder
		Assert.Equal("4 100", Text("Menu/TopBar/Cash"));
		Assert.True(Active("Coupe") && !Active("Hatchback"));
		// The owned rim and decal are fitted to the car again after the restart, not only
		// recorded.
		Assert.True(Active("Coupe/body/Rims2") && Active("Coupe/body/Decal3"));
		Press(1);
		Assert.False(Active(C + "Buy"));
		Car("RimChooseMode true");
		// An owned rim also shows no Buy button, like the owned car.
		Assert.False(Active(C + "Buy"));
	}

	[Fact]
	public void BuyingWithTooLittleCashOrRatingShowsWhatIsMissing()
	{
		Garage();
		Press(1);
		Car("ChangeItem 1", "BuyCurrentItem");
		// With no cash and no rating, the Coupe's Ok pop-up names both shortfalls.
		Assert.Equal("You do not have enough money and rating", Text(Pop));
		Assert.True(Active("PopUp/Panel/Ok"));
		Do("click PopUp PopUp.OkConfirm");
		UserData.AddRating(400);
		// ChangeItem 0 stays on the Coupe, so the same purchase is tried again with the new
		// balance.
		Car("ChangeItem 0", "BuyCurrentItem");
		Assert.Equal("You do not have enough money", Text(Pop));
		// Rating 399 against the Coupe's 400 leaves only the rating short, while 500 cash now
		// meets the price.
		UserData.AddRating(-1);
		UserData.AddCash(500);
		Car("ChangeItem 0", "BuyCurrentItem");
		Assert.Equal("You do not have enough rating", Text(Pop));
		Assert.Equal(Color.red, Col(C + "Rating"));
		Assert.False(UserData.isCarAvialable("Coupe"));
		UserData.AddRating(1);
		Car("ChangeItem 0", "BuyCurrentItem");
		// At exactly 400 rating and 500 cash the confirm pop-up opens, so meeting a requirement
		// exactly is enough.
		Assert.True(Active("PopUp/Panel/Bool"));
	}

	// Job 10
	[Fact]
	public void RimsAndDecalsAreBoughtAndPaintChanges()
	{
		Garage(1000, 1000);
		Press(1);
		// Two steps forward from the fitted Rims0 preview Rims2.
		Car("RimChooseMode true", "ChangeItem 1", "ChangeItem 1");
		Assert.True(Active("Hatchback/body/Rims2") && !Active("Hatchback/body/Rims0"));
		// Rim 2 costs 200 and needs 200 rating, so with 1000 of each it can be bought.
		Assert.Equal(("200", "200"), (Text(C + "Price"), Text(C + "Rating")));
		Car("BuyCurrentItem");
		Assert.Contains("Rim", Text(Pop));
		Confirm();
		Assert.Equal("800", Text("Menu/TopBar/Cash"));
		Assert.False(Active(C + "Buy"));
		// Decal 2's price and rating of 100 are read further down, after the panel has slid.
		Car("DecalChooseMode true", "ChangeItem 2");
		// The left container slides out and switches off; the price, rating and Buy beside it stay.
		Do("frames 300");
		Assert.False(Active(L + "Name"));
		Assert.Equal(("100", "100"), (Text(C + "Price"), Text(C + "Rating")));
		Assert.True(Active(C + "Price") && Active(C + "Rating") && Active(C + "Buy"));
		Car("ChangeColor");
		// ChangeColor sets the body material's colour, here to red.
		Assert.Equal(Color.red, Get<Renderer>("Hatchback/body").material.color);
		Car("GoBack", "RimChooseMode true");
		Assert.True(Active("Hatchback/body/Rims2"));
		Do("frames 300");
		// After the slide the menu camera settles within 0.05 of its customizing position.
		Assert.True(Vector3.Distance(new Vector3(2, 0.5f, -3), Host.Find("MenuCamera").transform.localPosition) < 0.05f);
	}

	[Fact]
	public void ItemsWrapAroundAndGoBackRevertsToOwnedOnes()
	{
		Garage();
		Press(1);
		// From the fitted Rims0, one step back wraps to the last rim, Rims2, and one step forward
		// from there wraps to Rims0.
		Car("RimChooseMode true", "ChangeItem -1");
		Assert.True(Active("Hatchback/body/Rims2"));
		Car("ChangeItem 1");
		Assert.True(Active("Hatchback/body/Rims0"));
		Car("ChangeItem -1", "GoBack");
		// GoBack drops an unbought preview and refits the owned rim.
		Assert.True(Active("Hatchback/body/Rims0") && !Active("Hatchback/body/Rims2"));
		Car("DecalChooseMode true", "ChangeItem -1");
		// Decals wrap the same way; the last one is Decal3.
		Assert.True(Active("Hatchback/body/Decal3"));
		Car("GoBack");
		Assert.True(Active("Hatchback/body/Decal0") && !Active("Hatchback/body/Decal3"));
		Car("ChangeItem -1");
		// Outside the rim and decal modes ChangeItem steps through cars, and back from the
		// Hatchback wraps to Super.
		Assert.Equal("Super", Text(L + "Name"));
		Car("ChangeItem 1");
		Assert.Equal("Hatchback", Text(L + "Name"));
		Car("ChangeItem -1", "ChangeItem -1", "GoBack");
		Assert.True(Active("Hatchback") && !Active("Super") && !Active("Rally"));
		// After GoBack the owned Hatchback stays chosen, with car id 0.
		Assert.Equal(0, UserData.CurentCarID());
	}

	// Job 11
	[Fact]
	public void TuningViewPreviewsAddedValues()
	{
		Garage();
		Press(1);
		Car("TyuningMode true");
		Do("frames 2");
		// Tuning mode swaps the Next button for the tuning panel.
		Assert.True(Active(CC + "/TuningPanel") && !Active(CC + "/Next"));
		// The four comma-separated values are speed, acceleration, handling and braking, matching
		// the labels read next.
		Car("AddTuningParams 12.34,0.5,0,2");
		// Added values show one decimal after "+ ", and a zero shows nothing: 12.34 becomes "+
		// 12.3", 2 becomes "+ 2.0", and 0 becomes "".
		Assert.Equal(("+ 12.3", "+ 0.5", "", "+ 2.0"), (Text(L + "Speed/Added"), Text(L + "Acceleration/Added"),
			Text(L + "Handling/Added"), Text(L + "Breaking/Added")));
		Do("frames 120");
		// After 120 frames the tuned sliders have eased into these ranges.
		Assert.InRange(Get<Slider>(L + "Speed/Tuned").value, 9.5f, 10f);
		Assert.InRange(Get<Slider>(L + "Breaking/Tuned").value, 6.5f, 7.01f);
		Car("GoBack");
		Do("frames 2");
		Assert.True(!Active(CC + "/TuningPanel") && Active(CC + "/Next"));
		// Leaving tuning clears the added labels.
		Assert.Equal("", Text(L + "Speed/Added"));
	}

	// Job 13
	[Fact]
	public void SettingsAreSavedOnCloseAndRestoredOnNextOpen()
	{
		Garage();
		// Entry 6 is the settings panel; controls id 3, camera 0 and volume 0.8 are chosen before
		// Hide, and the 150 frames let the closing finish and the values be saved.
		Do("click Menu/Panels controlsize.ShowMenu 6", "frames 2", "click Menu/Panels/Settings Settings.ConrolsChange 3",
			"click Menu/Panels/Settings Settings.CameraViewChange 0", "set " + Rows + "Volume Slider.value 0.8",
			"click Menu/Panels controlsize.Hide", "frames 150");
		Assert.False(Active("Menu/Panels/Settings"));
		Garage(); // a new start on the same data folder
		Do("click Menu/Panels controlsize.ShowMenu 6", "frames 2");
		// The chosen option is white and the other gray: controls id 3 is Tilt, and camera 0 is
		// Near.
		Assert.Equal((Color.white, Color.gray), (Col(Rows + "Controls/Tilt"), Col(Rows + "Controls/Buttons")));
		Assert.Equal((Color.white, Color.gray), (Col(Rows + "Camera/Near"), Col(Rows + "Camera/Far")));
		Assert.Equal(0.8f, Get<Slider>(Rows + "Volume").value, 3);
		Assert.Equal(3, UserData.ContolTypeID());
	}

	[Fact]
	public void SettingsTogglesWrapAndSoundOffLocksTheVolume()
	{
		Garage();
		Do("click Menu/Panels controlsize.ShowMenu 6", "frames 2");
		const string S = "click Menu/Panels/Settings Settings.";
		// Stepping back from the starting quality wraps to High, and one more step back lands on
		// Low, which is quality level 0.
		Do(S + "GraphicsQualityChange -1");
		Assert.Equal(Color.white, Col(Rows + "Graphics/High"));
		Do(S + "GraphicsQualityChange -1");
		Assert.Equal((Color.white, Color.gray), (Col(Rows + "Graphics/Low"), Col(Rows + "Graphics/High")));
		// An argument of 5 lands on Normal.
		Do(S + "SpeedChange 5");
		Assert.Equal(Color.white, Col(Rows + "Speed/Normal"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Do(S + "SoundChange 0");
		// Sound off disables the volume slider, and toggling again turns sound on and unlocks it.
		Assert.False(Get<Slider>(Rows + "Volume").interactable);
		Do(S + "SoundChange -1");
		Assert.True(Get<Slider>(Rows + "Volume").interactable);
		Assert.Equal(Color.white, Col(Rows + "Sound/On"));
	}

	// Job 14
	[Fact]
	public void StatsPageShowsSavedStatsAndPlayedTime()
	{
		Garage(setup: () =>
		{
			// 3725 s is 1 h, 2 min and 5 s, shown as "1:02:05".
			UserData.SecondsPlayed = 3725;
			UserData.AllTimeEventsPlayed = 1234567;
			UserData.AllTimeEventsWinned = 12;
			UserData.AllTimeMetersDrifted = 4500;
			// A record keeps its highest value.
			UserData.AllTimeLongestDrift = 300;
			UserData.AllTimeLongestDrift = 200;
		});
		// Entry 2 of the wheel opens the stats panel.
		Press(2);
		const string R = "Menu/Panels/Stats/Rows/";
		Assert.Equal("1:02:05", Text(R + "TimePlayed"));
		// Counts use the same space grouping as cash: 1234567 is shown as "1 234 567".
		Assert.Equal("1 234 567 / 12", Text(R + "EventsPlayedWon"));
		Assert.Equal("4 500 m", Text(R + "DriftedMeters"));
		Assert.Equal("300 m", Text(R + "LongestDrift"));
	}

	// Job 15
	[Fact]
	public void LikeButtonOpensThePageAndGivesRatingOnce()
	{
		Garage();
		Do("frames 100");
		// After 100 frames the Like button has slid in to rest near x = 0.
		Assert.InRange(Get<RectTransform>("Menu/Like").anchoredPosition.x, -1f, 0f);
		Do("click Menu/Like FBLikeButton.LikePage");
		Assert.Contains("OpenURL: https://www.facebook.com/examplepage", Printed);
		// The 400 rating is added at the click, before the pop-up appears 40 frames later.
		Assert.Equal("400", Text("Menu/TopBar/Rating"));
		Do("frames 40");
		Assert.Equal("You got 400 R (rating)", Text(Pop));
		Assert.True(Active("PopUp/Panel/Ok"));
		// Once used, the button slides off to the left.
		Assert.True(Get<RectTransform>("Menu/Like").anchoredPosition.x < -50);
		Do("click Menu/Like FBLikeButton.LikePage");
		// A second click opens the page again but adds no rating.
		Assert.Equal(2, Printed.Count(p => p.StartsWith("OpenURL")));
		Assert.Equal(400, UserData.currentRating());
	}

	// Job 16
	[Fact]
	public void RewardedAdPaysOncePerShow()
	{
		Garage();
		Do("frames 100");
		// The ad button rests on screen once the garage has played 100 frames.
		Assert.True(Get<RectTransform>("Menu/Ad").anchoredPosition.x > -5);
		// Two taps before the ad opens pay once.
		Do("click Menu/Ad WatchVideoRevard.Show", "click Menu/Ad WatchVideoRevard.Show", "frames 1");
		Assert.Contains("[Ads] interstitial opened", Printed);
		Assert.Equal("You got 500$", Text(Pop));
		Assert.Equal("500", Text("Menu/TopBar/Cash"));
		// A tap while the next ad loads opens none, and pays nothing when a later ad opens.
		Do("click Menu/Ad WatchVideoRevard.Show", "frames 120");
		Assert.Contains("[Ads] show interstitial: not ready", Printed);
		// While the next ad loads, the button slides far left.
		Assert.True(Get<RectTransform>("Menu/Ad").anchoredPosition.x < -290);
		Do("click Ads AdmobAd.Show", "frames 2");
		// The interstitial opened by the direct call is the second, but the asserted cash shows it
		// paid nothing.
		Assert.Equal(2, Printed.Count(p => p == "[Ads] interstitial opened"));
		Assert.Equal(500, UserData.currentCash());
	}

	// Job 17
	[Fact]
	public void MusicLoopsARandomClipAndFadesToTheSavedVolume()
	{
		Garage(setup: () => UserData.SetVolume(0.3f));
		var source = Get<AudioSource>("Music");
		// The music source loops a clip whose name starts with "Theme".
		Assert.True(source.isPlaying && source.loop);
		Assert.StartsWith("Theme", source.clip.name);
		// Shortly after the load the volume is only starting to rise toward the saved value.
		Assert.InRange(source.volume, 0.001f, 0.1f);
		Do("frames 600");
		Assert.Equal(0.3f, source.volume, 2);
		// The source starts silent, so a saved 0 plays at 0.
		Garage(setup: () => UserData.SetVolume(0));
		Do("frames 60");
		Assert.True(Get<AudioSource>("Music").isPlaying);
		Assert.Equal(0f, Get<AudioSource>("Music").volume);
	}

	// Job 18
	[Fact]
	public void CameraTiltsAndScreenshotsAreWritten()
	{
		// Two million cash is the balance the TestCash check reads at the end.
		Garage(2000000);
		// The tilt is held for 400 frames, so the view's roll has settled at 330°.
		Do("tilt 0.5 -1", "frames 400");
		var view = Host.Find("MenuCamera/View").transform;
		Assert.Equal(330f, view.localRotation.eulerAngles.z, 0);
		Do("key P", "frames 1", "key S", "frames 1");
		// The file path follows ": " in each "Screenshot" line; P and S each write one file.
		var shots = Printed.Where(p => p.StartsWith("Screenshot")).Select(p => p.Substring(p.IndexOf(": ") + 2)).ToList();
		Assert.Equal(2, shots.Count);
		Assert.All(shots, f => Assert.True(File.Exists(f)));
		Assert.StartsWith(Application.dataPath, shots[0]);
		Do("set MenuCamera/View GameObject.active false");
		// Deactivating the view resets its roll to 0.
		Assert.Equal(0f, view.localRotation.eulerAngles.z);
		Do("set TestCash GameObject.active true", "frames 1", "key P", "frames 1");
		Assert.Contains("ADDING CASH TO TEST!", Printed);
		// These are the balances read after TestCash has handled P.
		Assert.Equal((2000000, 35000), (UserData.currentCash(), UserData.currentRating()));
		Assert.Contains(Printed, p => p.StartsWith("Screenshot") && p.EndsWith("shot.png"));
	}

	// Job 19
	[Fact]
	public void ValuesPanelShowsThePlayerCarAndStepsByFive()
	{
		Garage();
		// Entry 3 opens the values panel, which shows the player's Hatchback: speed 100,
		// acceleration 300, handling 10 and braking 50.
		Press(3);
		const string V = "Menu/Panels/Values/";
		Assert.Equal(("100", "300", "10", "50"), (Text(V + "Speed"), Text(V + "Acceleration"), Text(V + "Handling"), Text(V + "Braking")));
		Do("click Menu/Panels/Values CarParamsTest.assignSpeed true", "click Menu/Panels/Values CarParamsTest.assignBraking false", "frames 1");
		// true steps a value up by 5 and false steps one down by 5: 100 becomes 105, and 50
		// becomes 45.
		Assert.Equal(("105", "45"), (Text(V + "Speed"), Text(V + "Braking")));
		// The panel writes into the car itself, so the Hatchback's MaxSpeed is now 105.
		Assert.Equal(105f, Get<CarController>("Hatchback").MaxSpeed);
	}
}
