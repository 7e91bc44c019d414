/*
 * Builds each scene of the game in code and registers one builder per level number: 0 the loader,
 * 1 the garage, and 2 and up one for each entry of Tracks. The helpers create objects, add
 * components, and assign component members by name through Set and Member, which reach private
 * fields and base classes; Host's set command uses the same pair. Each builder wires components
 * together by handing them the objects it has just created, so a member name that no longer
 * matches the game's scripts makes Member throw MissingMemberException while the scene is being
 * built. Garage also passes objects built later back to earlier components with Set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built from the real scripts as Unity would load them: level 0 the loader,
/// level 1 the garage, levels 2 and up one race track for each card of the track choice.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Level 2 + i builds Tracks[i], and the garage makes one card per entry, so the length of this
	/// array sets how many race levels exist.
	/// </summary>
	public static readonly string[] Tracks = { "Canyon", "Harbor", "NightCity", "Mountain" };

	// name, speed, acceleration, handling, braking, rating required, price
	static readonly (string, float, float, float, float, int, int)[] Cars = {
		("Hatchback", 5, 4, 6, 5, 0, 0), ("Coupe", 6, 5.5f, 6.5f, 6, 400, 500), ("Muscle", 8, 7, 5, 6, 1000, 2000000),
		("Rally", 7, 8, 8.5f, 7, 40000, 50000), ("Super", 9.5f, 9, 8, 9, 90000, 5000000) };

	public static void Register()
	{
		SceneBuilders.Register(0, "Loader", Loader);
		SceneBuilders.Register(1, "Garage", Garage);
		for (int i = 0; i < Tracks.Length; i++)
		{
			// The index is copied for each loop pass because a C# for-loop variable is shared;
			// capturing i directly would give every track builder the final value 4.
			int t = i;
			SceneBuilders.Register(2 + i, Tracks[i], () => Track(t));
		}
	}

	#region helpers
	public static GameObject Obj(string name, Transform parent, params Type[] comps)
	{
		var go = new GameObject(name);
		// Passing false keeps the object's local values, so a later At places it relative to its
		// parent.
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (var t in comps) go.AddComponent(t);
		return go;
	}

	static GameObject At(this GameObject go, float x, float y, float z)
	{
		// The position is local: relative to the parent, or the world position for a root object.
		// The object is returned so that calls can be chained.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>Adds T and sets its fields from name/value pairs.</summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		var c = go.AddComponent<T>();
		// Pairs are read two at a time, and an odd last name is ignored. Each value must be
		// assignable to the member's type, or SetValue throws.
		for (int i = 0; i + 1 < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	public static T Add<T>(string name, Transform parent, params object[] fields) where T : Component
	{
		return Add<T>(Obj(name, parent), fields);
	}

	/// <summary>The field or writable property of that name, public or private, on the type or a base type.</summary>
	public static MemberInfo Member(Type type, string member)
	{
		// DeclaredOnly on each level of the chain is needed because GetField does not return a
		// base class's private field from a derived type; walking BaseType finds it.
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (var t = type; t != null; t = t.BaseType)
		{
			// On each level a field wins over a property, and a derived class wins over its base.
			// A read-only property is passed over and the search goes on to the base type.
			var f = t.GetField(member, all);
			if (f != null) return f;
			var p = t.GetProperty(member, all);
			if (p != null && p.CanWrite) return p;
		}
		throw new MissingMemberException(type.Name, member);
	}

	/// <summary>Sets a field or property, public or private, as the scene file does.</summary>
	public static void Set(object target, string member, object value)
	{
		// The same lookup serves fields and properties: a FieldInfo is set directly, and anything
		// else Member returns is a writable property.
		var m = Member(target.GetType(), member);
		if (m is FieldInfo f) f.SetValue(target, value);
		else ((PropertyInfo)m).SetValue(target, value);
	}

	static RectTransform RT(string name, Transform parent)
	{
		// The cast relies on the object's transform being the RectTransform that was just added.
		return (RectTransform)Obj(name, parent, typeof(RectTransform)).transform;
	}

	static Text Txt(string name, Transform parent, string text)
	{
		return Add<Text>(name, parent, "text", text);
	}

	static RawImage Raw(string name, Transform parent)
	{
		return Add<RawImage>(name, parent);
	}

	static Text[] Toggles(string row, Transform parent, params string[] labels)
	{
		var r = RT(row, parent);
		// One Text per label under a row object, each named after and showing its label, returned
		// in label order.
		return Array.ConvertAll(labels, l => Txt(l, r, l));
	}

	static GameObject Cam(string name, Transform parent = null)
	{
		return Obj(name, parent, typeof(Camera), typeof(AudioListener));
	}

	static GameObject Box(string name, Transform parent, string tag, bool trigger, Vector3 size)
	{
		var go = Obj(name, parent);
		go.tag = tag;
		// The tag is set on the object, and the box collider gets its trigger flag and size.
		Add<BoxCollider>(go, "isTrigger", trigger, "size", size);
		return go;
	}
	#endregion

	/// <summary>Level 0: the loading canvas (kept across loads), the OBB download, analytics and chat.</summary>
	static void Loader()
	{
		Cam("Camera");
		var canvas = Obj("Loader", null, typeof(Canvas)).transform;
		var splash = RT("Splash", canvas);
		var images = new RawImage[3];
		for (int i = 0; i < 3; i++) images[i] = Raw("Splash" + (i + 1), splash);
		Raw("LoadingIcon", canvas);
		Txt("Advice", canvas, "");
		var cache = Txt("CacheText", canvas, "");
		// CacheText gets the Text on its own object and a new CanvasGroup added to that same
		// object.
		Add<CacheText>(cache.gameObject, "cText", cache, "canvasGroup", cache.gameObject.AddComponent<CanvasGroup>());
		// The loader gets the three splash images and three advice lines.
		Add<LoadManager>(canvas.gameObject, "SplashImages", images, "Advises", new[] {
			"Drift through cones to raise the multiplier", "Hit a barrier and the unbanked points are lost", "Earn rating to open new tracks" });
		var download = Add<DownloadObbExample>("Download", null);
		Txt("Url", download.transform, "https://obb.example/main2.obb");
		var analytics = Obj("gAnalytic", null);
		// The analytics wrapper gets a second component, added to the same object, as its
		// "analytic" member.
		Add<gAnalytic>(analytics, "analytic", analytics.AddComponent<GoogleAnalyticsV4>());
		Add<SendBirdMessageMgr>("SendBird", null);
	}

	/// <summary>Level 1: the garage menu.</summary>
	static void Garage()
	{
		var camRoot = Obj("MenuCamera", null);
		// Four camera pivots, each a position and an Euler rotation.
		Add<InteractiveMenuCamera>(camRoot, "Pivots", new[] {
			new PivotLocation { PivotPos = new Vector3(0, 2, -8), PivotRotation = new Vector3(10, 0, 0) },
			new PivotLocation { PivotPos = new Vector3(0, 1.5f, -5), PivotRotation = new Vector3(10, 0, 0) },
			new PivotLocation { PivotPos = new Vector3(3, 1, -2), PivotRotation = new Vector3(0, -60, 0) },
			new PivotLocation { PivotPos = new Vector3(2, 0.5f, -3), PivotRotation = new Vector3(0, -30, 0) } });
		var view = Cam("View", camRoot.transform);
		Add<CameraTilt>(view, "CameraFollowTilt", true);
		view.AddComponent<ScreenShotMaker>();
		var rig = Add<AutoCam>("CameraRig", null);

		// Menu cars: each root has a "body" with wheel sets and decals; all tagged Player for CarParamsTest.
		var menuCars = new MenuCar[Cars.Length];
		for (int i = 0; i < Cars.Length; i++)
		{
			var (name, speed, accel, handling, braking, needs, cost) = Cars[i];
			// Every menu car is a root object at (0, 0, 5) with a Rigidbody.
			var car = Obj(name, null, typeof(Rigidbody)).At(0, 0, 5);
			car.tag = "Player";
			// Speed and torque grow with the car's place in Cars: MaxSpeed runs from 100 for the
			// first car to 180 for the fifth, and MaxTorque from 300 to 500.
			Add<CarController>(car, "MaxSpeed", 100f + 20 * i, "MaxTorque", 300f + 50 * i, "SteeringResponseSpeed", 10f, "BrakePower", 50f);
			Add<CarAIControl>(car, "driving", true);
			var body = Obj("body", car.transform, typeof(MeshRenderer));
			var wheels = new GameObject[3];
			var decals = new GameObject[4];
			for (int w = 0; w < wheels.Length; w++) wheels[w] = Obj("Rims" + w, body.transform);
			for (int d = 0; d < decals.Length; d++) decals[d] = Obj("Decal" + d, body.transform);
			// Each body gets three rim sets, four decals and four paint colours.
			Add<CarShaderController>(body, "Wheels", wheels, "Decals", decals, "Colors", new[] { Color.white, Color.red, Color.blue, Color.black });
			// The menu values come straight from the Cars tuple; the member names are spelled as
			// the MenuCar type declares them.
			menuCars[i] = new MenuCar { GO = car, Speed = speed, Acceleration = accel, Handling = handling, Breaking = braking, RatingRequried = needs, Price = cost };
		}

		var menu = Obj("Menu", null, typeof(Canvas), typeof(Animator)).transform;
		var top = Obj("TopBar", menu, typeof(RectTransform));
		var upBorder = Add<UpBorderValues>(top, "CashText", Txt("Cash", top.transform, "0"), "RatingText", Txt("Rating", top.transform, "0"));

		// The wheel: five states 72 degrees apart around a centre left of the screen, state 0 at its left middle
		// once Carousel scales itself by height / 300.
		float h = Screen.height;
		// With h = 600 the centre sits at (-500, 300). State 0 sits at local (250, 0), which
		// scales to 500 at a factor of 2, so it lands at x 0 and mid-height.
		var wheel = Obj("Carousel", menu, typeof(RectTransform)).At(-250 * h / 300, h / 2, 0);
		string[] stateNames = { "Play", "Cars", "Stats", "Values", "Tracks" };
		var states = new Animator[5];
		for (int i = 0; i < 5; i++)
		{
			// The five states are at 0, 72, 144, 216 and 288 degrees, with Play at 0.
			float a = i * 72 * Mathf.Deg2Rad;
			var s = Obj(stateNames[i], wheel.transform, typeof(Animator)).At(250 * Mathf.Cos(a), 250 * Mathf.Sin(a), 0);
			Add<Text>(s, "text", stateNames[i].ToUpper());
			states[i] = s.GetComponent<Animator>();
		}
		// The drag target sits at mid-height, 300 units toward the camera.
		var dragTarget = Obj("DragTarget", menu).At(0, h / 2, -300);

		// Panels that controlsize slides in: 0 Stats, 1 Values, 2 Tracks, 3 Settings.
		var panels = Obj("Panels", menu, typeof(RectTransform)).transform;
		var back = Obj("Back", panels, typeof(Button));
		Txt("Label", back.transform, "<");
		var stats = RT("Stats", panels);
		var values = RT("Values", panels);
		var tracks = RT("Tracks", panels);
		var settings = RT("Settings", panels);
		var backdrop = new RawImage[3];
		for (int i = 0; i < 3; i++)
		{
			// The backdrops start fully transparent and disabled.
			backdrop[i] = Add<RawImage>("Backdrop" + i, panels, "color", new Color(1, 1, 1, 0));
			backdrop[i].enabled = false;
		}
		var statRows = RT("Rows", stats);
		var settingRows = RT("Rows", settings);
		// The inner panels are passed in Stats, Values, Tracks, Settings order, and the row
		// containers as stats then settings.
		var wheelCtl = Add<controlsize>(panels.gameObject, "A1", RT("FrameA1", panels), "A2", RT("FrameA2", panels), "B1", RT("FrameB1", panels),
			"B2", RT("FrameB2", panels), "GoBack", (RectTransform)back.transform, "NameLabel", Txt("Name", panels, "").rectTransform,
			"InnerPanel", new[] { stats, values, tracks, settings }, "Fields", new[] { statRows, settingRows },
			"hiderUp", RT("HiderUp", panels), "hiderDown", RT("HiderDown", panels), "image", backdrop);

		Add<StatsFields>(stats.gameObject, "TimePlauedField", Txt("TimePlayed", statRows, ""), "EventsPlayWinField", Txt("EventsPlayedWon", statRows, ""),
			"ReachFinishFirst", Txt("FinishFirst", statRows, ""), "PerfectRaces", Txt("PerfectRaces", statRows, ""),
			"CPReached", Txt("CPReached", statRows, ""), "CPDrifted", Txt("CPDrifted", statRows, ""), "LongestDrift", Txt("LongestDrift", statRows, ""),
			"HighestPointsDrift", Txt("BestDrift", statRows, ""), "HighestPointsRace", Txt("BestRace", statRows, ""),
			"DriftedMeters", Txt("DriftedMeters", statRows, ""), "PointsCollected", Txt("PointsCollected", statRows, ""));

		Add<CarParamsTest>(values.gameObject, "T_speed", Txt("Speed", values, ""), "T_accel", Txt("Acceleration", values, ""),
			"T_handling", Txt("Handling", values, ""), "T_braking", Txt("Braking", values, ""));

		// Track cards: card (Image) > lock (RawImage) > rating text > second lock.
		var cards = new RectTransform[Tracks.Length];
		for (int i = 0; i < Tracks.Length; i++)
		{
			var card = Obj(Tracks[i], tracks, typeof(Image));
			var lockRaw = Raw("Lock", card.transform);
			Raw("Icon", Txt("Rating", lockRaw.transform, "").transform);
			cards[i] = (RectTransform)card.transform;
		}
		Add<ChooseTrack>(tracks.gameObject, "States", cards);

		var volume = Add<Slider>("Volume", settingRows);
		var settingsCtl = Add<Settings>(settings.gameObject, "GraphicsToggles", Toggles("Graphics", settingRows, "Low", "Medium", "High"),
			"CameraToggles", Toggles("Camera", settingRows, "Near", "Far"), "SoundToggles", Toggles("Sound", settingRows, "Off", "On"),
			"SoundSlider", volume, "ControlsToggles", Toggles("Controls", settingRows, "Buttons", "Steer", "Swipe", "Tilt"),
			"SpeedToggles", Toggles("Speed", settingRows, "Normal", "Fast"));
		// Moving the volume slider calls SoundVolumeRefresh on the Settings component built just
		// above.
		volume.onValueChanged.AddListener(v => settingsCtl.SoundVolumeRefresh());
		var settingsButton = Obj("SettingsButton", menu, typeof(Button));
		Txt("Label", settingsButton.transform, "Settings");
		Add<onEnableDissableGO>(settings.gameObject, "GOtoEnable", settingsButton);
		// All four panels start inactive.
		foreach (var p in new[] { stats, values, tracks, settings }) p.gameObject.SetActive(false);

		// The carousel is built before the car-choice panel because that panel takes it as
		// "carusell"; the panel is then handed back to the carousel with Set further down.
		var carousel = Add<Carousel>(wheel, "States", states, "temptarget", dragTarget.transform, "hidemenuanim", menu.GetComponent<Animator>(), "bgcontroller", wheelCtl);

		var like = Obj("Like", menu, typeof(Button));
		like.AddComponent<FBLikeButton>();
		Txt("Label", like.transform, "Like us");
		var ad = Obj("Ad", menu, typeof(Button));
		// The ad button gets two anchored positions, (-300, -100) and (0, -100).
		Add<WatchVideoRevard>(ad, "hiddenPos", new Vector2(-300, -100), "showPos", new Vector2(0, -100));
		Txt("Label", ad.transform, "Watch a video: +500$");
		Add<AdmobAd>("Ads", null);

		// Pop-up: Panel holds the three confirm rows and the message.
		var pop = Obj("PopUp", null, typeof(Canvas));
		var panel = RT("Panel", pop.transform);
		GameObject Row(string n, string label)
		{
			// Each confirm row is a RectTransform under Panel with a Label text.
			var r = RT(n, panel).gameObject;
			Txt("Label", r.transform, label);
			return r;
		}
		Add<PopUp>(pop, "Panel", panel.gameObject, "TouchBlocker", Raw("TouchBlocker", pop.transform).gameObject,
			"ConfirmBoolPanel", Row("Bool", "Yes / No"), "ConfirmStringPanel", Row("String", "Yes / No"), "ConfirmOkPanel", Row("Ok", "OK"),
			"UItext", Txt("Text", panel, ""));
		panel.gameObject.AddComponent<PanelScalerOnAwake>();
		// The pop-up panel starts hidden.
		panel.gameObject.SetActive(false);

		// Car choice: the left container with the car's name and values; beside it the rating, price, Buy and
		// customizing buttons, which stay in rim and decal mode when the left container slides out.
		var carsCanvas = Obj("CarsCanvas", null, typeof(Canvas));
		var choose = Obj("ChooseCar", carsCanvas.transform, typeof(RectTransform));
		var left = RT("Left", choose.transform);
		left.anchoredPosition = new Vector2(-200, 0);
		left.sizeDelta = new Vector2(200, 600);
		// Name/value pairs for ChooseCarPanel, collected in a list because the rows below add
		// more.
		var fields = new List<object> { "CameraRig", rig, "M_Cars", menuCars, "carusell", carousel, "leftContainer", left,
			"name_CarOnUI", Txt("Name", left, ""), "UPBorder", upBorder, "Cars_Canvas", (RectTransform)carsCanvas.transform };
		// Two name lists are needed because the slider and value members use "Breaking" while the
		// added-value member uses "Braking", as the panel's members stand.
		string[] stat = { "Speed", "Acceleration", "Handling", "Breaking" }, added = { "Speed", "Acceleration", "Handling", "Braking" };
		for (int i = 0; i < 4; i++)
		{
			var row = RT(stat[i], left);
			// For i = 0 this sets "Speed_CarOnUI" and "SpeedTuned_CarOnUI" (sliders up to 10),
			// "Current_SpeedT" and "AdditiveSpeed".
			fields.AddRange(new object[] { stat[i] + "_CarOnUI", Add<Slider>("Base", row, "maxValue", 10f),
				stat[i] + "Tuned_CarOnUI", Add<Slider>("Tuned", row, "maxValue", 10f), "Current_" + stat[i] + "T", Txt("Value", row, ""),
				"Additive" + added[i], Txt("Added", row, "") });
		}
		var rating = Txt("Rating", choose.transform, "");
		var price = Txt("Price", choose.transform, "");
		var buy = Obj("Buy", choose.transform, typeof(Button));
		Txt("Label", buy.transform, "Buy");
		var custom = RT("Customize", choose.transform);
		foreach (var b in new[] { "Rims", "Decals", "Paint", "Tuning" }) Txt(b, custom, b);
		GameObject Btn(string n, string label) { var o = Obj(n, choose.transform, typeof(Button)); Txt("Label", o.transform, label); return o; }
		GameObject next = Btn("Next", ">"), prev = Btn("Prev", "<"), ret = Btn("Return", "Back"), tuning = Btn("TuningPanel", "Tuning");
		// The tuning panel starts inactive.
		tuning.SetActive(false);
		var goAhead = Add<RawImage>("GoAhead", choose.transform);
		fields.AddRange(new object[] { "Rating_CarOnUI", rating, "Price_CarOnUI", price, "RatingRequiredGO", rating.gameObject, "PriceGO", price.gameObject,
			"buyGO", buy, "customizingObj", custom.gameObject, "NextObj", next, "PrewObj", prev, "ReturnObj", ret, "TyuningPanel", tuning,
			"DissableOnTyuningMode", new[] { next, prev }, "GoAhead", goAhead, "GoAheadtext", Txt("Text", goAhead.transform, "GO!") });
		Set(carousel, "CarChoosePanel", Add<ChooseCarPanel>(choose, fields.ToArray()));

		// The music starts silent; Soundtrackcontroller fades it up to the saved volume.
		var music = Obj("Music", null);
		Add<AudioSource>(music, "volume", 0f);
		// Three clips that carry only a name.
		Add<MusicPlayer>(music, "clips", new[] { new AudioClip { name = "Theme1" }, new AudioClip { name = "Theme2" }, new AudioClip { name = "Theme3" } });
		music.AddComponent<Soundtrackcontroller>();

		// A test helper of the scene, switched off: `set TestCash GameObject.active true` runs it.
		var cash = Obj("TestCash", null);
		cash.AddComponent<Temp_test_CashAdder>();
		cash.SetActive(false);
	}

	/// <summary>Levels 2 and up: a race on track t (track 2 is at night).</summary>
	static void Track(int t)
	{
		// The race camera sits at (0, 3, -8).
		var cam = Cam("Camera").At(0, 3, -8);
		var track = Obj("Track", null).transform;
		// The road is centred at z 50 and 200 long, so it spans z -50 to 150, the same span as the
		// circuit below.
		Obj("Road", track, typeof(MeshRenderer)).At(0, -0.5f, 50).GetComponent<MeshRenderer>().size = new Vector3(20, 0.1f, 200);
		// The circuit along the road: each car's progress tracker follows it.
		var route = Obj("Route", track).transform;
		Vector3[] circuit = { new Vector3(0, 0, -50), new Vector3(0, 0, 100), new Vector3(0, 0, 150) };
		// Each call makes its own target and progress objects under Route, named with the prefix:
		// "Target" for the player and "AI1Target" for the first AI car. Each target starts at z
		// 20.
		WaypointProgressTracker Tracker(GameObject car, string prefix)
		{
			return Add<WaypointProgressTracker>(car, "route", circuit, "target", Obj(prefix + "Target", route).At(0, 0, 20).transform,
				"progressPoint", Obj(prefix + "Progress", route).transform);
		}
		// The finish is at z 100 with a yellow icon tint.
		var finish = Add<Waypoint>(Obj("Finish", track).At(0, 0, 100), "IconTint", Color.yellow);
		// The player's checkpoint gates across the road, the last one at the finish.
		const int checkpoints = 3;
		for (int i = 1; i <= checkpoints; i++)
		{
			// The gates fall at z 50 and 75, and the third is the finish at z 100, so the gates
			// are 25 apart.
			var cp = i < checkpoints ? Obj("Checkpoint" + i, track).At(0, 0, 25 + 25 * i) : finish.gameObject;
			Add<BoxCollider>(cp, "isTrigger", true, "size", new Vector3(20, 2, 1));
			cp.AddComponent<Checkpoint>();
		}
		Box("Cone1", track, "Conus", true, new Vector3(6, 2, 1)).At(0, 0, 10);
		Box("Cone2", track, "Conus", true, new Vector3(6, 2, 1)).At(0, 0, 32);
		Box("ConeSolid", track, "Conus", false, Vector3.one).At(8, 0, 10);
		// The barrier at z 40 is a solid box tagged Dangerous, not a trigger.
		Box("Barrier", track, "Dangerous", false, new Vector3(8, 2, 1)).At(0, 0, 40);
		Box("AICheckpoint1", track, "AICheckpoint", true, new Vector3(3, 2, 1)).At(-5, 0, 20);
		Box("AICheckpoint2", track, "AICheckpoint", true, new Vector3(3, 2, 1)).At(5, 0, 20);
		Obj("Marker", track, typeof(RotateMarker)).At(0, 2, 30);
		Obj("Windmill", track, typeof(rotateobj)).At(-15, 0, 50);
		var gateOpen = Obj("GateOpen", track).At(0, 0, 60);
		// A trigger box named GateClosed at z 60 is given GateOpen, placed at the same spot, as
		// the object to enable.
		Add<SwitchOnTriggerEnter>(Box("GateClosed", track, "Untagged", true, new Vector3(8, 2, 1)).At(0, 0, 60), "WhatToEnaleInsteadOfThis", gateOpen);

		// The player's car.
		var player = Obj("Player", null, typeof(Rigidbody), typeof(CarAudio));
		player.tag = "Player";
		Add<BoxCollider>(player, "size", new Vector3(2, 1, 4));
		var controller = Add<CarController>(player, "MaxSpeed", 120f, "MaxTorque", 400f, "SteeringResponseSpeed", 10f, "BrakePower", 50f);
		var tracker = Tracker(player, "");
		var body = Obj("Body", player.transform, typeof(MeshRenderer));
		body.GetComponent<MeshRenderer>().size = new Vector3(2, 1, 4);
		// Both sounds are AudioSources on child objects, and the points trigger sits 2 units ahead
		// of the car.
		Add<Poitns>(player, "carController", controller, "sourcebonus", Add<AudioSource>("BonusSound", player.transform),
			"reachCheckpoint", Add<AudioSource>("CheckpointSound", player.transform), "Points_trigger", Obj("PointsTrigger", player.transform).At(0, 0, 2).transform);
		Add<BrakeLight>(player, "car", controller, "halobrake", Obj("HaloBrake", player.transform), "haloback", Obj("HaloBack", player.transform));
		// The headlights are the only night light; the shadow and light blobs are materials with a
		// name and a colour.
		Add<BlobOnGround>(player, "NightLights", new[] { Obj("Headlights", player.transform) },
			"blobShadow", new Material { name = "BlobShadow", color = new Color(0, 0, 0, 0.8f) }, "blobLight", new Material { name = "BlobLight", color = Color.white });
		var wheel = Add<Wheel>("Wheel", player.transform);
		// The spring is a child of the wheel and refers back to it.
		Add<Suspension>("Spring", wheel.transform, "wheel", wheel);
		Add<InterorWheelRotate>("SteeringWheel", player.transform, "xyz", XYZ.z);
		Add<SkidTrail>(Obj("Skid", player.transform, typeof(MeshRenderer)), "persistTime", 1f, "fadeDuration", 1f);

		// Two AI cars (one at night, none on the last track), each with a trigger sensor in front for RayAi.
		var ais = new AIpoints[t == 3 ? 0 : t == 2 ? 1 : 2];
		for (int i = 0; i < ais.Length; i++)
		{
			// The first AI car starts at x -5 and the second at x 5.
			var ai = Obj("AI" + (i + 1), null, typeof(Rigidbody)).At(i == 0 ? -5 : 5, 0, 0);
			Add<BoxCollider>(ai, "size", new Vector3(2, 1, 4));
			var aiCar = Add<CarController>(ai, "MaxSpeed", 110f, "MaxTorque", 350f);
			var driver = Add<CarAIControl>(ai, "driving", true);
			ais[i] = Add<AIpoints>(ai, "carController", aiCar);
			Add<AIBrakeLight>(ai, "aihalobrake", Obj("HaloBrake", ai.transform), "aibrake", driver);
			var sensor = Box("Sensor", ai.transform, "Untagged", true, new Vector3(1, 1, 2)).At(0, 0, 3);
			// Its own kinematic body keeps the sensor's triggers off the car's AIpoints.
			Add<Rigidbody>(sensor, "isKinematic", true);
			// RayAi steers toward the target of the AI car's own progress tracker.
			Add<RayAi>(sensor, "WaypointTargetObject", Tracker(ai, ai.name).target);
		}

		// The four control schemes; Level switches on the one the settings name.
		var controls = Obj("Controls", null, typeof(Canvas)).transform;
		// Pressed controls show in full white and unpressed ones at 30% alpha.
		Color on = Color.white, off = new Color(1, 1, 1, 0.3f);
		// Every scheme starts inactive.
		GameObject Scheme(string n) { var s = RT(n, controls).gameObject; s.SetActive(false); return s; }
		var buttons = Scheme("Buttons");
		Add<AxisUpdate>(buttons, "AccelButtonRaw", Raw("Accel", buttons.transform), "BrakeButtonRaw", Raw("Brake", buttons.transform), "activeColor", on, "pasiveColor", off);
		var steer = Scheme("Steer");
		Add<AxisUpdateButtonType>(steer, "AccelButtonRaw", Raw("Accel", steer.transform), "BrakeButtonRaw", Raw("Brake", steer.transform),
			"LeftButtonRaw", Raw("Left", steer.transform), "RightButtonRaw", Raw("Right", steer.transform), "activeColor", on, "pasiveColor", off);
		var swipe = Scheme("Swipe");
		var tilt = Scheme("Tilt");
		foreach (var s in new[] { swipe, tilt })
		{
			var fields = new List<object>();
			foreach (var n in new[] { "TouchPositionL", "TouchPositionR", "InnerL", "InnerR" })
			{
				var r = Raw(n, s.transform);
				// The left markers sit at x 200 and the right ones at x 1720, all at y 300, set as
				// world positions.
				r.transform.position = new Vector3(n.EndsWith("L") ? 200 : 1720, 300, 0);
				fields.AddRange(new object[] { n, r });
			}
			// Swipe and tilt get the same four images under the same member names, each with its
			// own input component.
			if (s == swipe) Add<AxisUpdateSwipe>(s, fields.ToArray()); else Add<TiltAxisUpdate>(s, fields.ToArray());
		}

		// HUD: input radar, slow motion meter, waypoint markers; its Animator plays the checkpoint UI.
		var hud = Obj("HUD", null, typeof(Canvas), typeof(Animator)).transform;
		Obj("Radar", hud, typeof(RectTransform), typeof(GameUiRadar));
		var slowMo = Obj("SlowMo", hud, typeof(Image), typeof(AudioSource), typeof(Button));
		Add<SlowMo>(slowMo, "Fill", slowMo.GetComponent<Image>(), "Source", slowMo.GetComponent<AudioSource>());
		var waypoints = Obj("Waypoints", hud);
		Add<WaypointSystem>(waypoints, "Camera", cam.GetComponent<Camera>());
		// The on-screen and off-screen widgets both track the finish waypoint; the off-screen one
		// draws an arrow.
		var onScreen = Add<OnScreenWidget>("OnScreen", waypoints.transform, "m_Waypoint", finish);
		Raw("Icon", onScreen.transform);
		var offScreen = Obj("OffScreen", waypoints.transform);
		var arrow = Obj("Arrow", offScreen.transform, typeof(RawImage)).AddComponent<RotatableGUITexture>();
		Add<OffScreenWidget>(offScreen, "m_Waypoint", finish, "m_Arrow", arrow);

		// Difficulty grows by 0.25 per track, from 1 on Canyon to 1.75 on Mountain, and only t ==
		// 2 is marked as a night level.
		Add<Level>("Level", null, "isNightLevel", t == 2, "LevelHardless", 1 + 0.25f * t, "CheckpointsToFinish", checkpoints, "Player", player,
			"PlayerProgress", tracker, "AiCars", ais, "UIAnimator", hud.GetComponent<Animator>(), "AxisUpdateScheme", buttons,
			"AxisUpdateButtonTypeScheme", steer, "AxisUpdateSwipeScheme", swipe, "TiltAxisUpdateScheme", tilt);

		// Two probe lights; the receivers are the car body with material id 0 and the road, found
		// by name under Track.
		Add<CubeProbe>(Obj("Probes", track), "numberOfLights", 2, "Probes", new[] {
			new Probe { Position = new Vector3(0, 2, 20), Range = 10, LightColor = Color.yellow },
			new Probe { Position = Vector3.zero, Range = 5, LightColor = Color.white } },
			"Recievers", new[] { new ProbeReciever { Transform = body.transform, MaetrialId = 0 }, new ProbeReciever { Transform = track.Find("Road") } });

		// Action cameras: CameraContainer removes the Camera components under it at Awake.
		var container = Add<CameraContainer>("CameraContainer", null, "cameras", new[] {
			new ActionCamera { PivotIdle = new Vector3(0, 2, -6), PivotAction = new Vector3(0, 1, -4), SpeedIdle = 2, SpeedAction = 5, TurnSpeed = 3 },
			new ActionCamera { PivotIdle = new Vector3(3, 1, -3), PivotAction = new Vector3(2, 1, -2), SpeedIdle = 1, SpeedAction = 3, TurnSpeed = 2 } });
		// A Camera placed under the container.
		Obj("ActionCam", container.transform, typeof(Camera));

		// A fly-by camera of the scene, switched off (its Awake slows time to 0.3).
		var flyby = Obj("Flyby", null).At(0, 10, -30);
		Add<rotatearround>(flyby, "target", player.transform);
		flyby.SetActive(false);
	}
}
