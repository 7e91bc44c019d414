/*
 * Tests of the loader level (splash, resolution, OBB download, analytics, chat) and the garage's
 * wheel, panels, track cards and pop-ups. They run commands through GameTest's Run and check
 * Engine.Errors only where they assert it. Hidden reads the menu animator's "dohide" flag. Obb
 * gives the path that the download must write to. ChooseUrl puts a URL in a Text field and passes
 * that object to the downloader. SlowServer serves a file from a background thread in timed parts,
 * so the download shows progress.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The loader level (splash, OBB download, analytics, chat) and the garage menu (wheel, panels, tracks, pop-ups).</summary>
public class LoaderMenuTests : GameTest
{
	/// <summary>Starts again with the main OBB in place, so the loader opens the garage.</summary>
	void Garage()
	{
		StartWithMainObb();
		Run("frames 70");
	}

	static bool Hidden() { return Get<Animator>("Menu").GetBool("dohide"); }

	/// <summary>
	/// Counts how many of Splash1 to Splash3 are enabled; each splash test expects exactly one.
	/// </summary>
	static int SplashesShown() { return Enumerable.Range(1, 3).Count(i => Get<RawImage>("Loader/Splash/Splash" + i).enabled); }

	/// <summary>
	/// The download tests poll this path until the OBB appears.
	/// </summary>
	string Obb() { return GooglePlayDownloader.GetMainOBBPath_ifNoExist(GooglePlayDownloader.GetExpansionFilePath()); }

	void ChooseUrl(string url)
	{
		// The "@" argument hands the object at Download/Url to GetFromForm, which reads the URL
		// typed into it.
		Run("set Download/Url Text.text " + url, "click Download DownloadObbExample.GetFromForm @Download/Url", "frames 1");
	}

	// Job 1
	[Fact]
	public void SplashShowsWhileLoadingThenOpensGarageAndAnyLevel()
	{
		StartWithMainObb();
		Run("frames 10");
		// Ten frames in, the splash and its spinning icon are up, with some advice text.
		Assert.True(Active("Loader/Splash") && Active("Loader/LoadingIcon"));
		Assert.Equal(1, SplashesShown());
		Assert.NotEqual(0f, Host.Find("Loader/LoadingIcon").transform.localRotation.eulerAngles.z);
		Assert.NotEmpty(Text("Loader/Advice"));
		Run("frames 60");
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.False(Active("Loader/Splash"));
		// Level 3 is Harbor; the loader opens it by index.
		Run("click Loader LoadManager.LoadLevel 3", "frames 70");
		Assert.Equal("Harbor", Application.loadedLevelName);
		// Levels 0 to 5: the level count itself names no level and is refused.
		Run("click Loader LoadManager.LoadLevel 6", "frames 70");
		Assert.Equal("Harbor", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoadLevelWithoutObbKeepsTheSplash()
	{
		// Without the OBB, the loader refuses the level and keeps its splash up.
		Run("frames 70", "click Loader LoadManager.LoadLevel 3", "frames 70");
		Assert.Equal("Loader", Application.loadedLevelName);
		Assert.True(Active("Loader/Splash"));
		Assert.Equal(1, SplashesShown());
	}

	[Fact]
	public void ResolutionAboveAMillionPixelsBecomes1280Wide()
	{
		// Each tuple is the screen size set and the size expected. 1440 × 2560 is about 3.7
		// million pixels, so the width becomes 1280 and the height 2560 × 1280 / 1440 ≈ 2275.6,
		// shown as 2276. 1000 × 1000 is exactly a million, so it stays as it is.
		foreach (var (w, h, ew, eh) in new[] { (1440, 2560, 1280, 2276), (1000, 1000, 1000, 1000) })
		{
			// Each case rebuilds the engine and loads level 0 directly, since the loader changes
			// the resolution when it loads.
			Engine.Reset();
			Screen.SetResolution(w, h, true);
			Levels.Register();
			Engine.LoadLevelNow(0);
			Assert.Equal((ew, eh), (Screen.width, Screen.height));
		}
	}

	/// <summary>A local web server that sends its length, then the file in four parts a fifth of a second apart.</summary>
	static string SlowServer(byte[] file)
	{
		// Port 0 lets the system choose a free port, which is read back for the returned URL.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// The server answers on its own thread while the test plays frames.
		new Thread(() =>
		{
			using (var client = listener.AcceptTcpClient())
			using (var stream = client.GetStream())
			{
				var request = new StreamReader(stream);
				// The request headers are read up to the blank line and ignored.
				while (!string.IsNullOrEmpty(request.ReadLine())) { }
				// Content-Length lets the client compute a percentage while the parts arrive.
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + file.Length + "\r\nConnection: close\r\n\r\n"));
				for (int i = 0; i < 4; i++)
				{
					Thread.Sleep(200);
					// A 4000-byte file goes out as four parts of 1000 bytes, at offsets 0, 1000,
					// 2000 and 3000.
					stream.Write(file, i * file.Length / 4, file.Length / 4);
				}
			}
			// The listener stops after its single client, so each server serves one download.
			listener.Stop();
		}) { IsBackground = true }.Start();
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/main.obb";
	}

	// Job 2
	[Fact]
	public void DownloadWritesTheObbThenOpensGarage()
	{
		Run("frames 2");
		// The prompt is fully visible two frames in.
		Assert.Equal("Download cache (24mb)", Text("Loader/CacheText"));
		Assert.Equal(1f, Get<CanvasGroup>("Loader/CacheText").alpha);
		// Bytes 0 to 255 repeat over 4000 bytes, so a wrong offset would show in the comparison.
		var file = Enumerable.Range(0, 4000).Select(i => (byte)i).ToArray();
		ChooseUrl(SlowServer(file));
		Assert.StartsWith("http://", Text("Loader/CacheText"));
		Run("click Loader/CacheText CacheText.StartDownload");
		var shown = new List<string>();
		// Up to 3000 frames are played, one at a time, until the OBB exists, and each frame's text
		// is kept.
		for (int i = 0; i < 3000 && !File.Exists(Obb()); i++)
		{
			Run("frames 1");
			shown.Add(Text("Loader/CacheText"));
		}
		// At least one text between 0 % and 100 % must have been seen.
		Assert.Contains(shown, t => t.StartsWith("Downloading: ") && t != "Downloading: 0 %" && t != "Downloading: 100 %");
		Assert.Equal(file, File.ReadAllBytes(Obb()));
		Run("frames 40");
		Assert.Equal(0f, Get<CanvasGroup>("Loader/CacheText").alpha);
		// The x is the argument the command passes to __loadMainLevel.
		Run("click Download DownloadObbExample.__loadMainLevel x", "frames 70");
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FailedDownloadAfterTenSecondsShowsErrorWritesNothingAndTriesAgain()
	{
		ChooseUrl(new System.Uri(Path.Combine(Engine.DataFolder, "missing.obb")).AbsoluteUri);
		// Before the download's time runs out, the text still shows the chosen URL.
		Run("frames 590");
		Assert.EndsWith("missing.obb", Text("Loader/CacheText"));
		Run("frames 90");
		Assert.StartsWith("wwww error", Text("Loader/CacheText"));
		// A failed download leaves no OBB and stays in the loader.
		Assert.False(File.Exists(Obb()));
		Assert.Equal("Loader", Application.loadedLevelName);
		// A text that is no URL ends as the download's error too.
		Host.Start(0);
		ChooseUrl("not-a-url");
		Run("click Loader/CacheText CacheText.StartDownload", "frames 30");
		Assert.StartsWith("wwww error", Text("Loader/CacheText"));
		// After the error's 5 s the download starts again by itself, past 10 s, from the URL now chosen.
		File.WriteAllBytes(Path.Combine(Engine.DataFolder, "main.obb"), new byte[] { 7 });
		ChooseUrl(new System.Uri(Path.Combine(Engine.DataFolder, "main.obb")).AbsoluteUri);
		Run("frames 600");
		Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Obb()));
	}

	// Job 3
	[Fact]
	public void AnalyticsSessionLogsEachLevelAndStopsOnQuit()
	{
		Run("frames 1", "load 1", "frames 1", "quit");
		// A hit is logged for each level shown, and quitting stops the session.
		Assert.Equal(new[] { "session start", "launch event", "screen Loader", "screen Garage", "session stop" },
			Get<GoogleAnalyticsV4>("gAnalytic").Hits);
	}

	// Job 4
	[Fact]
	public void ChatConnectsAndMessageCallsReachTheMessenger()
	{
		Run("frames 1");
		Assert.Contains("[Chat] connected 유저명", Printed);
		Assert.True(Get<Message>("Message").enabled);
		// The command's output ends with the send call's result, True.
		Assert.EndsWith("True", Run("click Message Message.sendMessage hello chat"));
		Run("click Message Message.loadFriendMessageHistory 유저명", "click Message Message.toast hi");
		// At least two copies of the message are printed: one from sending it and one from loading
		// the history.
		Assert.True(Printed.Count(l => l == "[Chat] 유저명: hello chat") >= 2);
		Assert.Equal("[Chat] hi", Printed.Last());
	}

	// Job 5
	[Fact]
	public void WheelHoversAndAPressedStateOpensItsPanel()
	{
		Garage();
		// Once the garage opens, the Play entry shows its hover state.
		Assert.True(Get<Animator>("Menu/Carousel/Play").GetBool("ishover"));
		Run("click Menu/Carousel Carousel.Pressed 2", "frames 1", "click Menu/Carousel Carousel.Pressed 2", "frames 60");
		Assert.True(Active("Menu/Panels/Stats"));
		Assert.Equal("Stats", Text("Menu/Panels/Name"));
		// An opened panel hides the menu, and hidemenu clears that flag.
		Assert.True(Hidden());
		Run("click Menu/Carousel Carousel.hidemenu");
		Assert.False(Hidden());
	}

	[Fact]
	public void DraggingTheWheelIsNoClick()
	{
		Garage();
		// A press, then a 200-pixel drag, then a second press: the wheel turns but nothing opens,
		// and Play is not clicked.
		Run("click Menu/Carousel Carousel.Pressed 0", "mouse 100 360 down", "frames 5", "mouse 100 560", "frames 5", "mouse 100 560 up", "frames 2",
			"click Menu/Carousel Carousel.Pressed 0", "frames 30");
		Assert.NotEqual(0f, Host.Find("Menu/Carousel").transform.rotation.eulerAngles.z);
		Assert.False(Active("Menu/Panels/Tracks"));
		Assert.False(UserData.isPlayClicked);
		// Two presses with no drag between them open the Tracks panel.
		Run("click Menu/Carousel Carousel.Pressed 0", "click Menu/Carousel Carousel.Pressed 0", "frames 30");
		Assert.True(Active("Menu/Panels/Tracks"));
	}

	// Job 6
	[Fact]
	public void PanelSlidesInNamedAndHideRestoresTheMenu()
	{
		Garage();
		Run("click Menu/Panels controlsize.ShowMenu 6", "frames 120");
		Assert.True(Active("Menu/Panels/Settings") && Active("Menu/Panels/Back"));
		Assert.Equal("Settings", Text("Menu/Panels/Name"));
		// After 120 frames the panel has slid to within 20 units of its anchor.
		Assert.True(((RectTransform)Host.Find("Menu/Panels/Settings").transform).anchoredPosition.magnitude < 20);
		Run("click Menu/Panels controlsize.Hide", "frames 200");
		Assert.False(Active("Menu/Panels/Settings") || Active("Menu/Panels/Back"));
		// Entry 0 hides the menu while its panel shows; Hide restores it and returns the state to
		// Main.
		Run("click Menu/Carousel Carousel.Pressed 0", "click Menu/Carousel Carousel.Pressed 0", "frames 2");
		Assert.True(Hidden());
		Run("click Menu/Panels controlsize.Hide", "frames 2");
		Assert.False(Hidden() || UserData.isPlayClicked);
		Assert.Equal(UserData.MenuState.Main, UserData.currMenuState);
	}

	// Job 7
	[Fact]
	public void TrackCardsWrapAndShowTheirLocks()
	{
		Garage();
		Run("click Menu/Carousel Carousel.Pressed 0", "click Menu/Carousel Carousel.Pressed 0", "frames 1");
		float X(string card) => ((RectTransform)Host.Find("Menu/Panels/Tracks/" + card).transform).anchoredPosition.x;
		// Both neighbours are in place from the first frame: the last card does not sweep across.
		Assert.Equal(-1300, X("Mountain"));
		Run("frames 59");
		Assert.False(Get<RawImage>("Menu/Panels/Tracks/Canyon/Lock").enabled);
		Assert.True(Get<RawImage>("Menu/Panels/Tracks/Harbor/Lock").enabled);
		// A locked card shows its rating requirement with space grouping: 1000 is shown as "1
		// 000".
		Assert.Equal("1 000", Text("Menu/Panels/Tracks/Harbor/Lock/Rating"));
		// One step left centres Mountain and moves Canyon to about +1300; two steps right from
		// there centre Harbor.
		Run("click Menu/Panels/Tracks ChooseTrack.changeStateLeft", "frames 120");
		Assert.InRange(X("Mountain"), -20, 20);
		Assert.InRange(X("Canyon"), 1280, 1320);
		Run("click Menu/Panels/Tracks ChooseTrack.changeStateRight", "click Menu/Panels/Tracks ChooseTrack.changeStateRight", "frames 120");
		Assert.InRange(X("Harbor"), -20, 20);
	}

	[Fact]
	public void LockedTrackAsksForRatingOpenTrackOpensCarChoice()
	{
		Garage();
		// Card 1 needs 1000 rating, so with none the click gives an Ok pop-up and no car choice.
		Run("click Menu/Carousel Carousel.Pressed 0", "click Menu/Carousel Carousel.Pressed 0", "frames 30", "click Menu/Panels/Tracks ChooseTrack.ClickOnTrack 1");
		Assert.True(Active("PopUp/Panel/Ok"));
		Assert.EndsWith("requried R 1000", Text("PopUp/Panel/Text"));
		Assert.False(Get<ChooseCarPanel>("CarsCanvas/ChooseCar").IsChooseMode);
		Run("click PopUp PopUp.OkConfirm");
		Assert.False(Active("PopUp/Panel"));
		UserData.AddRating(1000);
		Run("click Menu/Panels/Tracks ChooseTrack.ClickOnTrack 1", "frames 2");
		Assert.False(Active("PopUp/Panel"));
		Assert.True(Get<ChooseCarPanel>("CarsCanvas/ChooseCar").IsChooseMode);
		// Card 1 is stored as track 3, the same index that opened Harbor in the splash test.
		Assert.Equal(3, UserData.ChoosedTrackID);
		Assert.Equal(UserData.MenuState.ChoosingCar, UserData.currMenuState);
		Assert.Empty(Engine.Errors);
	}

	// Job 8
	[Fact]
	public void StartCurrentTrackLoadsTheChosenTrack()
	{
		Garage();
		Run("click Menu/Carousel Carousel.Pressed 0", "click Menu/Carousel Carousel.Pressed 0", "frames 30",
			"click Menu/Panels/Tracks ChooseTrack.ClickOnTrack 0", "frames 2", "click Menu/Carousel Carousel.StartCurrentTrack", "frames 70");
		Assert.Equal("Canyon", Application.loadedLevelName);
		Assert.True(Active("Player"));
		Assert.True(UserData.SecondsPlayed > 1);
		Assert.Empty(Engine.Errors);
	}

	// Job 12
	[Fact]
	public void StringPopUpCallsTheReceiverWithItsValueOnYes()
	{
		Garage();
		// The arguments are the receiver, its method, the value passed on Yes, and then the pop-up
		// text "Send hi?".
		Run("click PopUp PopUp.NewStringConfirm @Message toast hi Send hi?");
		Assert.True(Active("PopUp/Panel/String") && Active("PopUp/TouchBlocker"));
		Assert.Equal("Send hi?", Text("PopUp/Panel/Text"));
		Run("click PopUp PopUp.StringConfirm true");
		Assert.False(Active("PopUp/Panel") || Active("PopUp/TouchBlocker"));
		Assert.Equal("[Chat] hi", Printed.Last());
	}

	[Fact]
	public void PopUpDispatchRules()
	{
		Garage();
		// After a No on the Bool pop-up, the menu ends up hidden.
		Run("click PopUp PopUp.NewBoolConfirm @Menu/Carousel JustShowHideCarousel Hide?", "click PopUp PopUp.BoolConfirm false");
		Assert.True(Hidden());
		// A No sends nothing, and the Yes after the pop-up has closed sends nothing either.
		Run("click PopUp PopUp.NewStringConfirm @Message toast no Send?", "click PopUp PopUp.StringConfirm false", "click PopUp PopUp.StringConfirm true");
		Assert.DoesNotContain("[Chat] no", Printed);
		// Ok reaches the receiver once, even when it is clicked twice.
		Run("click PopUp PopUp.NewOkConfirm @Message toast ok Note", "click PopUp PopUp.OkConfirm", "click PopUp PopUp.OkConfirm");
		Assert.Single(Printed, "[Chat] ok");
		Assert.Empty(Engine.Errors);
	}

	// Job 32
	class One : SA_NonMonoSingleton<One> { }
	class Two : SA_NonMonoSingleton<Two> { }

	[Fact]
	public void NonMonoSingletonMakesOneInstancePerType()
	{
		// Instance is non-null and returns the same object on every read, and Two gets its own
		// non-null instance.
		Assert.NotNull(One.Instance);
		Assert.Same(One.Instance, One.Instance);
		Assert.NotNull(Two.Instance);
	}
}
