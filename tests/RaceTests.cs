/*
 * Tests start race levels 2 to 5 directly and set the player's or an AI car's physics fields by
 * command, imitating drifts, cone passes, hazards and gates. The asserts then read the scoring
 * state. P fetches the player's Poitns each time, so it stays valid across restarts. F reads
 * instance fields, including non-public ones such as the pending m_points, through reflection.
 * Drift and StopDrift bracket a slide. StopDrift starts the delay before pending points are
 * banked. ReachFinish drives through the remaining gates to end the race.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The race levels (2 and up): Level, scoring, AI, controls, HUD and the track's behaviours.</summary>
public class RaceTests : GameTest
{
	/// <summary>
	/// The component is looked up on every access, so after Race restarts the level it finds the
	/// new player.
	/// </summary>
	static Poitns P => Get<Poitns>("Player");

	static object F(object o, string name)
	{
		// Public and non-public instance fields are both searched; an unknown name gives a null
		// FieldInfo, and GetValue then throws NullReferenceException.
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	void Race(int level = 2)
	{
		// Two frames let the freshly started level run its first updates before any command.
		Host.Start(level);
		Run("frames 2");
	}

	/// <summary>The player's car slides at 20 m/s, turned 15° from its path.</summary>
	void Drift(string velocity = "0,0,10")
	{
		// A skid of 0.9 at speed 20 counts as drifting. The velocity "0,0,0.1" keeps the car
		// almost still, so tests can place it by teleport.
		Run("set Player CarController.AvgSkid 0.9", "set Player CarController.CurrentSpeed 20",
			"set Player Rigidbody.velocity " + velocity, "set Player Transform.rotation 0,15,0");
	}

	/// <summary>
	/// Skid and velocity go to zero, which ends the drift and starts the wait before banking.
	/// </summary>
	void StopDrift() { Run("set Player CarController.AvgSkid 0", "set Player Rigidbody.velocity 0,0,0"); }

	/// <summary>From beside the barrier, the car drives through the three gates (z = 50, 75 and the finish at 100).</summary>
	void ReachFinish()
	{
		// The start at x = 6 is beside the barrier, and 20 units per second for 180 frames carries
		// the car past z = 100.
		Run("set Player Transform.position 6,0,45", "set Player Rigidbody.velocity 0,0,20", "frames 180");
	}

	// Job 20
	[Fact]
	public void RaceThroughConesEndsAtLastCheckpointAndCountsInStats()
	{
		Race();
		// Cone bonuses closer than 15 units are refused, counted from where the car left the last cone.
		Drift();
		Run("frames 190");
		// The multiplier starts at 1 and rises by one per cone, so two cones give 3.
		Assert.Equal(3, P.bonusMultyply);
		Assert.Equal(2, P.CheckpointsDrifted);
		StopDrift();
		Run("frames 100");
		int points = P.collectedpoints;
		Assert.True(points > 0);
		Assert.Equal("Player", Level.Instance.Ranking.FirstPlaceName);
		// Around the barrier (x -4..4 at z = 40), then through the first gate at z = 50.
		Run("set Player Rigidbody.velocity 10,0,10", "frames 36", "set Player Rigidbody.velocity 0,0,10", "frames 80");
		Assert.Equal(1, P.CheckpointsReached);
		Assert.True(Get<Animator>("HUD").GetBool("CPreached"));
		Run("frames 70");
		// The checkpoint flag on the HUD clears again after 70 frames.
		Assert.False(Get<Animator>("HUD").GetBool("CPreached"));
		// A race ends by driving: no button reaches the manager's private end.
		Assert.StartsWith("error: no method", Run("click Level Level.EndRace"));
		// A gate counts once.
		Run("set Player Transform.position 6,0,45", "frames 60");
		Assert.Equal(1, P.CheckpointsReached);
		Assert.Equal("started", Level.Instance.RaceStatus);
		Run("frames 300");
		Assert.Equal("ended", Level.Instance.RaceStatus);
		// When the race ends, the AI car stops driving.
		Assert.False(Get<CarAIControl>("AI1").driving);

		Host.Start(1);
		// The garage's stats panel, entry 2, shows what this race added.
		Run("frames 2", "click Menu/Carousel Carousel.Pressed 2", "click Menu/Carousel Carousel.Pressed 2", "frames 30");
		string row = "Menu/Panels/Stats/Rows/";
		Assert.Equal("1 / 1", Text(row + "EventsPlayedWon"));
		Assert.Equal("1", Text(row + "PerfectRaces"));
		Assert.Equal("3", Text(row + "CPReached"));
		Assert.Equal("2", Text(row + "CPDrifted"));
		// Points use the same grouping helper with " p" appended; this single race is also the
		// best.
		Assert.Equal(IntString.Int2StringSorted(points) + " p", Text(row + "PointsCollected"));
		Assert.Equal(IntString.Int2StringSorted(points) + " p", Text(row + "BestRace"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelTakesSoundControlsAndNightFromSettings()
	{
		// Settings are saved before the level starts, since the level reads them when it loads.
		UserData.SetCanPlaySound(0);
		UserData.SetControlTypeID(3);
		UserData.Save();
		Race(4);
		// Control type 3 shows the Tilt controls, matching the garage's settings test.
		Assert.True(Host.Find("Controls/Tilt").activeSelf);
		Assert.False(Host.Find("Controls/Buttons").activeSelf);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, Level.SoundValue);
		// Level 4 is the night track, so the headlights are on; on level 2 they are off.
		Assert.True(Host.Find("Player/Headlights").activeSelf);
	}

	// Job 21
	[Fact]
	public void DriftIsBankedAfterOneAndAHalfSecondsTimesTheConeMultiplier()
	{
		Race();
		Drift();
		Run("frames 60");
		// One cone in 60 frames gives a multiplier of 2.
		Assert.Equal(2, P.bonusMultyply);
		StopDrift();
		int pending = (int)F(P, "m_points");
		int meters = P.CurrMetersDrifting;
		Assert.True(pending > 0 && meters > 0);
		// Nothing is banked just before the delay ends; 12 frames later it is.
		Run("frames 84");
		Assert.Equal(0, P.collectedpoints);
		Run("frames 12");
		// Banked points are the pending points times the multiplier, which then resets to 1.
		Assert.Equal(2 * pending, P.m_collectedpoints);
		Assert.Equal(1, P.bonusMultyply);
		// The single-drift record is rounded down to tens: pending 37 banks 74 and records 70.
		Assert.Equal(2 * pending / 10 * 10, UserData.HighestPointsInOneDrift);
		// The longest drift is the one just banked.
		Assert.Equal(meters, UserData.AllTimeLongestDrift);
		Assert.Equal("Player", Level.Instance.Ranking.FirstPlaceName);
	}

	[Fact]
	public void ConeMultiplierCapsAtSixAndRefusesConesWithin15Units()
	{
		Race();
		Drift("0,0,0.1");
		// Alternating z = 10 and z = 32 keeps each pass 22 units from the last, above the 15-unit
		// limit. Six cones would give 1 + 6 = 7, so the multiplier caps at 6.
		for (int i = 0; i < 6; i++) Run("set Player Transform.position 0,0," + (i % 2 == 0 ? 10 : 32), "frames 3");
		Assert.Equal(6, P.bonusMultyply);
		Assert.Equal(6, P.CheckpointsDrifted);
		// A cone at z = 18 is only 14 units from the last pass at z = 32, so it is refused.
		Run("set Track/Cone1 Transform.position 0,0,18", "set Player Transform.position 0,0,18", "frames 3");
		Assert.Equal(6, P.CheckpointsDrifted);
	}

	[Fact]
	public void HazardLosesUnbankedPointsAndThePerfectRace()
	{
		Race();
		Drift("0,0,0.1");
		Run("set Player Transform.position 0,0,10", "frames 30");
		Assert.True((int)F(P, "m_points") > 0);
		StopDrift();
		// At z = 38.5 the car touches the hazard beside the barrier: pending points are lost, the
		// multiplier resets, and the race is no longer perfect.
		Run("set Player Transform.position 0,0,38.5", "frames 2");
		Assert.Equal(0, (int)F(P, "m_points"));
		Assert.Equal(1, P.bonusMultyply);
		Assert.False(P.isPerfectRace);
		Run("frames 100");
		Assert.Equal(0, P.m_collectedpoints);
		ReachFinish();
		// The race still counts as played at the finish, but not as perfect.
		Assert.Equal(1, UserData.AllTimeEventsPlayed);
		Assert.Equal(0, UserData.AllTimePerfectRaces);
	}

	[Fact]
	public void WrongWayBlocksDriftUnlessTheLevelAllowsIt()
	{
		Race();
		// The progress point follows the car along the route, so a drift far down the track scores.
		Drift("0,0,0.1");
		Run("set Player Transform.position 0,0,70", "frames 30");
		int forward = (int)F(P, "m_points");
		Assert.True(forward > 0);
		// A yaw of 195° faces the car backward, so the direction check fails and the pending
		// points stop growing.
		Run("set Player Transform.rotation 0,195,0", "frames 30");
		Assert.False(P.IsDirectionTrue);
		Assert.Equal(forward, (int)F(P, "m_points"));
		// With playerCanUseWrongWay set to false, the backward drift scores again.
		Run("set Level Level.playerCanUseWrongWay false", "frames 30");
		Assert.True((int)F(P, "m_points") > forward);
	}

	[Fact]
	public void SortIntRanksOneTwoAndThreeRacers()
	{
		// The last track has no AI car, the night track one, the first two.
		Race(5);
		P.m_collectedpoints = 25;
		Level.Instance.AiCountSort();
		var one = Level.Instance.Ranking;
		Assert.Equal(("Player", 0), (one.FirstPlaceName, one.FirstPlace));
		Race(4);
		P.m_collectedpoints = 200;
		Get<AIpoints>("AI1").m_collectedpoints = 700;
		Level.Instance.AiCountSort();
		var two = Level.Instance.Ranking;
		// Place values read as rounded down to hundreds: 25 gives 0 and 905 gives 900, while 200,
		// 700, 400 and 100 are unchanged.
		Assert.Equal(("AI1", 700, "Player", 200), (two.FirstPlaceName, two.FirstPlace, two.SecondPlaceName, two.SecondPlace));
		Race(2);
		P.m_collectedpoints = 400;
		Get<AIpoints>("AI1").m_collectedpoints = 905;
		Get<AIpoints>("AI2").m_collectedpoints = 100;
		Level.Instance.AiCountSort();
		var three = Level.Instance.Ranking;
		Assert.Equal(("AI1", 900, "Player", 400, "AI2", 100),
			(three.FirstPlaceName, three.FirstPlace, three.SecondPlaceName, three.SecondPlace, three.ThirdPlaceName, three.ThirdPlace));
	}

	// Job 22
	[Fact]
	public void AiBanksTimesLevelHardlessAfterGraceAndStopsAtFinish()
	{
		Race(3);
		// The AI slides on level 3 long enough to pass its first gate.
		Run("set AI1 CarController.AvgSkid 0.9", "set AI1 CarController.CurrentSpeed 20", "set AI1 Rigidbody.velocity 0,0,10", "frames 120");
		var ai = Get<AIpoints>("AI1");
		Assert.Equal(1, ai.ReachedCheckpoints);
		Run("set AI1 CarController.AvgSkid 0", "set AI1 Rigidbody.velocity 0,0,0");
		int pending = (int)F(ai, "m_points");
		// The AI's pending points are not banked after 15 frames, but they are by 25.
		Run("frames 15");
		Assert.Equal(0, ai.m_collectedpoints);
		Run("frames 10");
		// The AI's bank is scaled by 1.25: pending 40 gives 50.
		Assert.Equal((int)(pending * 1.25f), ai.m_collectedpoints);
		Assert.Equal("AI1", Level.Instance.Ranking.FirstPlaceName);

		// An AI drifting into the hazard loses its pending points, as the player does.
		Run("set AI1 CarController.AvgSkid 0.9", "frames 5", "set AI1 Transform.position 0,0,38.5", "set AI1 CarController.AvgSkid 0", "frames 1");
		Assert.Equal(0, (int)F(ai, "m_points"));
		// Three gates finish the race, so setting the count to 3 ends the AI's race and stops its
		// driving.
		Run("set AI1 AIpoints.ReachedCheckpoints 3", "frames 1");
		Assert.True(ai.isfinished);
		Assert.False(Get<CarAIControl>("AI1").driving);
	}

	// Job 23
	[Fact]
	public void RayAiReversesFromHazardThenUnsticksToWaypoint()
	{
		Race();
		// A barrier straight in front of the sensor makes the AI reverse with full steer.
		Run("set Track/Barrier Transform.position -5,0,4.5", "frames 3");
		var ray = Get<RayAi>("AI1/Sensor");
		Assert.Equal((-1f, -1f), (ray.accel, ray.steer));
		Run("set Track/Barrier Transform.position 0,0,40", "frames 2");
		Assert.Equal(0f, ray.accel);
		// Once the path is clear, acceleration drops to 0 and the crash counter starts at 100.
		Assert.Equal(100, ray.crashcount);
		Run("set AI1 CarController.AccelInput 1", "frames 640");
		// The counter climbs while the car is held on the throttle, then falls.
		Assert.InRange(ray.crashcount, 200, 600);
		Run("frames 80");
		Assert.InRange(ray.crashcount, 1, 400);
		// Its own tracker's target, 20 ahead of its place on the route.
		Assert.Equal(new Vector3(0, 0, 20), Host.Find("AI1").transform.position);
	}

	// Job 24
	[Fact]
	public void ControlSchemesFeedAxesAndMarkersAndZeroOnDisable()
	{
		Race();
		var h = CrossPlatformInput.VirtualAxisReference("Horizontal");
		var v = CrossPlatformInput.VirtualAxisReference("Vertical");
		// A touch on the right side with the brake held gives steer +1 and throttle -1; the brake
		// input is then 1.
		Run("touch 1500 200", "click Controls/Buttons AxisUpdate.DownAxis true", "frames 120");
		Assert.Equal((1f, -1f), (h.GetValue, v.GetValue));
		// The accelerate button's alpha sits near 0.3 while it is not pressed.
		Assert.InRange(Get<RawImage>("Controls/Buttons/Accel").color.a, 0.29f, 0.32f);
		Assert.Equal(1f, Get<CarController>("Player").BrakeInput);
		Run("touch", "click Controls/Buttons AxisUpdate.DownAxis false", "click Controls/Buttons AxisUpdate.UpAxis true", "frames 30");
		Assert.Equal(1f, v.GetValue);
		Run("click Controls/Buttons AxisUpdate.UpAxis false", "frames 30");
		Assert.Equal(0f, v.GetValue);
		// Disabling a scheme resets both axes to zero.
		Run("set Controls/Buttons GameObject.active false");
		Assert.Equal((0f, 0f), (h.GetValue, v.GetValue));

		Run("set Controls/Steer GameObject.active true", "click Controls/Steer AxisUpdateButtonType.LeftTurn true",
			"click Controls/Steer AxisUpdateButtonType.UpAxis true", "frames 30");
		Assert.Equal((-1f, 1f), (h.GetValue, v.GetValue));
		// Pressing right clears the left button flag.
		Run("click Controls/Steer AxisUpdateButtonType.RightTurn true");
		Assert.False(Get<AxisUpdateButtonType>("Controls/Steer").LeftButton);
		Run("set Controls/Steer GameObject.active false");
		Assert.Equal((0f, 0f), (h.GetValue, v.GetValue));

		// A single touch on the right of the swipe scheme steers right and moves the InnerR marker
		// to the finger.
		Run("set Controls/Swipe GameObject.active true", "touch 1500 200", "frames 12");
		Assert.Equal(1f, h.GetValue);
		Assert.Equal(new Vector3(1500, 200, 0), Host.Find("Controls/Swipe/InnerR").transform.position);
		// Both fingers move up 10 pixels, which gives full throttle.
		Run("touch 500 200 1500 200", "frames 1", "touch 500 210 1500 210", "frames 1");
		Assert.Equal(1f, v.GetValue);
		// Swiping the total back to exactly zero returns the throttle to neutral.
		Run("touch 500 200 1500 210", "frames 1");
		Assert.Equal(0f, v.GetValue);
		// A left steer, then one finger in the upper left eases the steering back to 0.
		Run("touch", "frames 1", "touch 500 200", "frames 30");
		Assert.Equal(-1f, h.GetValue);
		Run("touch 500 900", "frames 12");
		Assert.Equal(0f, h.GetValue);
		Run("touch", "set Controls/Swipe GameObject.active false");
		Assert.Equal((0f, 0f), (h.GetValue, v.GetValue));
		Assert.False(Get<RawImage>("Controls/Swipe/InnerR").enabled);

		Run("set Controls/Tilt GameObject.active true", "tilt 0.5 0", "touch 300 200", "frames 12");
		// A tilt of 0.5 steers fully right, and a touch on the left side brakes.
		Assert.Equal((1f, -1f), (h.GetValue, v.GetValue));
		// The TouchPositionL marker follows the finger.
		Assert.Equal(new Vector3(300, 200, 0), Host.Find("Controls/Tilt/TouchPositionL").transform.position);
		Run("set Controls/Tilt GameObject.active false");
		Assert.Equal((0f, 0f), (h.GetValue, v.GetValue));
		Assert.Empty(Engine.Errors);
	}

	// Job 25
	[Fact]
	public void RadarDotFollowsSteeringAndThrottle()
	{
		Race();
		var radar = (RectTransform)Host.Find("HUD/Radar").transform;
		Run("touch 1500 200", "click Controls/Buttons AxisUpdate.DownAxis true", "frames 30");
		// Steer +1 and throttle -1 move the dot equally right and down, 22.81 units each.
		Assert.Equal(22.81f, radar.anchoredPosition.x, 2);
		Assert.Equal(-22.81f, radar.anchoredPosition.y, 2);
		Run("touch", "click Controls/Buttons AxisUpdate.DownAxis false", "frames 30");
		// With no input the dot returns to the centre.
		Assert.Equal(Vector2.zero, radar.anchoredPosition);
	}

	// Job 26
	[Fact]
	public void BrakeHalosAndBlobShadowFollowTheCars()
	{
		Race();
		Run("click Controls/Buttons AxisUpdate.DownAxis true", "frames 30");
		Assert.True(Host.Find("Player/HaloBrake").activeSelf);
		Assert.True(Host.Find("Player/HaloBack").activeSelf);
		Run("click Controls/Buttons AxisUpdate.DownAxis false", "frames 30");
		Assert.False(Host.Find("Player/HaloBrake").activeSelf);
		Assert.False(Host.Find("Player/HaloBack").activeSelf);
		// A negative axis without the brake button lights only the reversing halo.
		Run("axis Vertical -1", "frames 2");
		Assert.True(Host.Find("Player/HaloBack").activeSelf);
		Assert.False(Host.Find("Player/HaloBrake").activeSelf);
		Assert.False(Host.Find("AI1/HaloBrake").activeSelf);
		// The AI's brake halo follows its indexbreak value.
		Run("set AI1 CarAIControl.indexbreak 0.5", "frames 2");
		Assert.True(Host.Find("AI1/HaloBrake").activeSelf);
		Assert.False(Host.Find("Player/Headlights").activeSelf);
		var blob = Get<BlobOnGround>("Player");
		Run("set Player CarController.anyDisGround true", "frames 40");
		// With the car marked off the ground, after 40 frames the shadow shows at 0.3 alpha and
		// the light blob at 0.
		Assert.Equal(0.3f, ((Material)F(blob, "blobShadow")).color.a, 2);
		Assert.Equal(0f, ((Material)F(blob, "blobLight")).color.a, 2);
	}

	// Job 27
	[Fact]
	public void SlowMotionSlowsTimeThenEndsWhenTheMeterEmpties()
	{
		Race();
		var slow = Get<SlowMo>("HUD/SlowMo");
		// The meter is half full when slow motion starts.
		Run("set HUD/SlowMo SlowMo.FillValue 0.5", "click HUD/SlowMo SlowMo.SlowMoTion", "frames 30");
		Assert.True(slow.inSlowMo);
		Assert.InRange(Time.timeScale, 0.5f, 0.7f);
		Assert.True(Get<AudioSource>("HUD/SlowMo").isPlaying);
		// Time runs at 0.5 to 0.7, the sound level drops, and the meter drains.
		Assert.True(Level.Instance.canPlaySound < 0.5f);
		Assert.True(Get<Image>("HUD/SlowMo").fillAmount < 0.5f);
		Run("frames 200");
		// Once the meter empties, slow motion ends, and 60 frames later time is back near full
		// speed.
		Assert.False(slow.inSlowMo);
		Run("frames 60");
		Assert.True(Time.timeScale > 0.95f);
		Assert.False(Get<AudioSource>("HUD/SlowMo").isPlaying);
		Assert.Equal(Color.white, Get<Image>("HUD/SlowMo").color);
	}

	// Job 28
	[Fact]
	public void SteeringWheelSuspensionAndDetachedSkidTrail()
	{
		Race();
		// A touch on the right turns the steering wheel to about 90°, and the spring follows the
		// suspension position of 0.3.
		Run("touch 1500 200", "set Player/Wheel Wheel.suspensionSpringPos 0.3", "frames 120");
		Assert.InRange(Host.Find("Player/SteeringWheel").transform.localRotation.eulerAngles.z, 85f, 95f);
		Assert.Equal(0.3f, Host.Find("Player/Wheel/Spring").transform.localPosition.y, 3);
		var skid = Get<Renderer>("Player/Skid");
		Assert.Equal(1f, skid.material.color.a);
		// A detached skid trail fades, then is destroyed within another 70 frames.
		Run("set Player/Skid Transform.parent null");
		for (int i = 0; i < 300 && skid.material.color.a == 1; i++) Run("frames 1");
		Assert.InRange(skid.material.color.a, 0.01f, 0.99f);
		Assert.NotNull(Engine.Find("Skid"));
		Run("frames 70");
		Assert.Null(Engine.Find("Skid"));
	}

	// Job 29
	[Fact]
	public void WaypointMarkersSwitchToAnArrowOffScreen()
	{
		Race();
		Assert.True(Host.Find("HUD/Waypoints/OnScreen/Icon").activeSelf);
		Assert.False(Host.Find("HUD/Waypoints/OffScreen/Arrow").activeSelf);
		// Moving the finish far to the left puts it off screen, so the icon gives way to a yellow
		// arrow turned -90°.
		Run("set Track/Finish Transform.position -200,3,100", "frames 1");
		Assert.False(Host.Find("HUD/Waypoints/OnScreen/Icon").activeSelf);
		Assert.True(Host.Find("HUD/Waypoints/OffScreen/Arrow").activeSelf);
		Assert.Equal(Color.yellow, Get<RawImage>("HUD/Waypoints/OffScreen/Arrow").color);
		Assert.Equal(-90f, Get<RotatableGUITexture>("HUD/Waypoints/OffScreen/Arrow").Rotation, 2);
		var off = Host.Find("HUD/Waypoints/OffScreen").transform;
		Assert.Equal((0.2188f, 0.5f), ((float)System.Math.Round(off.localPosition.x, 4), off.localPosition.y));
		// The Clamp style pins the arrow at 0.05 instead of the default 0.2188.
		Run("set HUD/Waypoints WaypointSystem.Style Clamp", "frames 1");
		Assert.Equal((0.05f, 0.5f), (off.localPosition.x, off.localPosition.y));
	}

	// Job 30
	[Fact]
	public void ReflectionProbesSetShaderGlobalsAndReceiverSizes()
	{
		Race();
		// Two probes set the point-light count to 2, and each probe's position goes into the
		// global arrays.
		Assert.Equal(2, Shader.GetGlobalInt("numberOfPointLights"));
		var pos = Shader.GetGlobalVectorArray("_ProbePosArray");
		Assert.Equal(new Vector4(0, 2, 20, 0), pos[0]);
		Assert.Equal(new Vector4(0.01f, 0.01f, 0.01f, 0), pos[1]);
		// The first probe's box spans z ± 1.0256 around 20.
		Assert.Equal(21.0256f, Shader.GetGlobalVectorArray("_MaxPosArray")[0].z, 3);
		Assert.Equal(18.9744f, Shader.GetGlobalVectorArray("_MinPosArray")[0].z, 3);
		Assert.Equal(Mathf.Sqrt(21), Get<CubeProbe>("Track/Probes").Recievers[0].Size, 3);
	}

	// Job 31
	[Fact]
	public void SmallBehavioursOfLoaderTrackAndGarage()
	{
		Run("frames 5");
		// The cache prompt is shown in the loader and hidden once level 2 loads.
		Assert.Equal(1f, Get<CanvasGroup>("Loader/CacheText").alpha);
		Run("load 2", "frames 10");
		Assert.Equal(0f, Get<CanvasGroup>("Loader/CacheText").alpha);
		Assert.Null(Get<Camera>("CameraContainer/ActionCam"));
		// After ten frames the marker faces 90°, and the windmill has turned by about 0.8°.
		Assert.Equal(90f, Host.Find("Track/Marker").transform.eulerAngles.y, 0);
		Assert.InRange(Host.Find("Track/Windmill").transform.eulerAngles.y, 0.7f, 0.9f);
		Assert.False(Host.Find("Track/GateOpen").activeSelf);
		// At z = 60 the gate swaps to its open model.
		Run("set Player Transform.position 0,0,60", "frames 2");
		Assert.True(Host.Find("Track/GateOpen").activeSelf);
		Assert.False(Host.Find("Track/GateClosed").activeSelf);
		Run("set Flyby GameObject.active true");
		// Activating the flyby sets the time scale to 0.3 at once; the camera starts moving on the
		// next frame.
		Assert.Equal(0.3f, Time.timeScale);
		Run("frames 1");
		Assert.NotEqual(new Vector3(0, 10, -30), Host.Find("Flyby").transform.position);

		Host.Start(1);
		Run("set Menu/Panels/Settings GameObject.active true");
		// In the garage, the settings button hides while the settings panel is open and shows when
		// the pop-up panel is open.
		Assert.False(Host.Find("Menu/SettingsButton").activeSelf);
		Run("set Menu/Panels/Settings GameObject.active false", "set PopUp/Panel GameObject.active true");
		Assert.True(Host.Find("Menu/SettingsButton").activeSelf);
		Assert.Equal(new Vector3(2.34f, 2.34f, 1), Host.Find("PopUp/Panel").transform.localScale);
	}
}
