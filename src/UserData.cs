/*
 * Wraps PlayerPrefs in typed getters and setters. Ints go through Get, where a missing key reads
 * 0, and Set, while a few settings carry other defaults. Cash and rating are read-then-write sums,
 * and purchases set a flag key to 1 that is checked by equality with 1. The stats setters either
 * overwrite or, through SetMax, keep a maximum. Rim and decal ids are keyed by the name stored
 * with SetCurrentCar, so that name must be set before they refer to the right car.
 */
using UnityEngine;

/// <summary>
/// The player's saved data. Everything except the menu's session state lives on PlayerPrefs, so it
/// survives restarts once Save runs. Rims and decals are stored per current car.
/// </summary>
public static class UserData
{
    public enum MenuState { Main, ChoosingTrack, ChoosingCar }
    public enum SoundState { Off, On }

    // Menu session state, not saved.
    public static bool isPlayClicked;
    public static MenuState currMenuState = MenuState.Main;
    public static int ChoosedTrackID;

    /// <summary>
    /// A missing key reads 0, so counters start at 0 and unbought items read as not bought.
    /// </summary>
    static int Get(string key) { return PlayerPrefs.GetInt(key, 0); }
    static void Set(string key, int value) { PlayerPrefs.SetInt(key, value); }
    /// <summary>
    /// Writes only a larger value: with 120 stored, 90 is dropped and 150 is stored; a negative
    /// value never replaces a missing key's 0.
    /// </summary>
    static void SetMax(string key, int value) { if (value > Get(key)) Set(key, value); }

    #region cash, rating, purchases
    public static int currentCash() { return Get("Cash"); }
    /// <summary>
    /// No lower bound is kept: adding -500 to 300 stores -200.
    /// </summary>
    public static void AddCash(int value) { Set("Cash", currentCash() + value); }
    public static int currentRating() { return Get("Rating"); }
    public static void AddRating(int value) { Set("Rating", currentRating() + value); }

    public static void buyCar(string carName, int price)
    {
        // The price is taken without comparing it to cash, so 300 cash and a price of 500 leaves
        // -200.
        AddCash(-price);
        // The flag key is "Car_" plus the name, so two cars given the same name share one flag.
        Set("Car_" + carName, 1);
    }
    public static bool isCarAvialable(string carName) { return Get("Car_" + carName) == 1; }

    public static void RimOrDecalbuy(string key, int price)
    {
        AddCash(-price);
        Set("Item_" + key, 1);
    }
    public static bool RimOrDecalIsBuyed(string key) { return Get("Item_" + key) == 1; }

    public static bool isLikedFB
    {
        get { return Get("LikedFB") == 1; }
        set { Set("LikedFB", value ? 1 : 0); }
    }
    #endregion

    #region current car
    public static int CurentCarID() { return Get("CurrentCarID"); }
    public static void SetCurrentCarID(int id) { Set("CurrentCarID", id); }
    public static void SetCurrentCar(string carName) { PlayerPrefs.SetString("CurrentCar", carName); }
    static string CurrentCar { get { return PlayerPrefs.GetString("CurrentCar", ""); } }

    public static void Set_CurrentCarParams(float speed, float acceleration, float handling, float breaking)
    {
        PlayerPrefs.SetFloat("CarSpeed", speed);
        PlayerPrefs.SetFloat("CarAcceleration", acceleration);
        PlayerPrefs.SetFloat("CarHandling", handling);
        PlayerPrefs.SetFloat("CarBreaking", breaking);
    }
    public static CarParams Get_CurrentCarparams_Tuned()
    {
        CarParams p;
        // GetFloat without a default gives 0 for a key never set, so all four values are 0 until
        // Set_CurrentCarParams runs.
        p.Speed = PlayerPrefs.GetFloat("CarSpeed");
        p.Acceleration = PlayerPrefs.GetFloat("CarAcceleration");
        p.Handling = PlayerPrefs.GetFloat("CarHandling");
        p.Breaking = PlayerPrefs.GetFloat("CarBreaking");
        return p;
    }

    /// <summary>
    /// The key is the stored car name plus "_Rim"; for example, a car set as "Drift" keeps its rim
    /// under "Drift_Rim", and a car with no saved rim reads 0.
    /// </summary>
    public static int GetCurrentRim() { return Get(CurrentCar + "_Rim"); }
    public static void SetCurrentRim(int id) { Set(CurrentCar + "_Rim", id); }
    public static int GetCurrentDecal() { return Get(CurrentCar + "_Decal"); }
    public static void SetCurrentDecal(int id) { Set(CurrentCar + "_Decal", id); }
    #endregion

    #region settings
    /// <summary>
    /// Defaults to 1 when never set; reading it applies nothing, since only SetGraphicsQuality
    /// calls QualitySettings.
    /// </summary>
    public static int GraphicsQuality() { return PlayerPrefs.GetInt("Graphics", 1); }
    public static void SetGraphicsQuality(int id)
    {
        Set("Graphics", id);
        QualitySettings.SetQualityLevel(id);
    }
    public static int ContolTypeID() { return Get("Controls"); }
    public static void SetControlTypeID(int id) { Set("Controls", id); }
    /// <summary>
    /// The stored int is cast straight to SoundState: 0 is Off and 1, the default, is On. Any other
    /// number is neither, and Level treats it as sound on because it tests only for Off.
    /// </summary>
    public static SoundState CanPlaySound() { return (SoundState)PlayerPrefs.GetInt("Sound", 1); }
    public static void SetCanPlaySound(int id) { Set("Sound", id); }
    public static float Volume() { return PlayerPrefs.GetFloat("Volume", 0.5f); }
    public static void SetVolume(float volume) { PlayerPrefs.SetFloat("Volume", volume); }
    public static int CurrentCamera() { return PlayerPrefs.GetInt("Camera", 1); }
    public static void SetCurrentCamera(int id) { Set("Camera", id); }
    // Toggle 0 is normal speed, any other toggle the faster one.
    public static float SpeedMultiplier() { return PlayerPrefs.GetFloat("SpeedMultiplier", 1f); }
    /// <summary>
    /// Stores the multiplier rather than the toggle: an id of 0 or below stores 1, while 1 or 2
    /// stores 1.5.
    /// </summary>
    public static void SetSpeedMultiplier(int id) { PlayerPrefs.SetFloat("SpeedMultiplier", id > 0 ? 1.5f : 1f); }
    #endregion

    #region stats
    public static float SecondsPlayed
    {
        get { return PlayerPrefs.GetFloat("SecondsPlayed"); }
        set { PlayerPrefs.SetFloat("SecondsPlayed", value); }
    }
    /// <summary>Played time as h:mm:ss.</summary>
    public static string PlayedTime()
    {
        // Fractions of a second are dropped by the cast.
        int s = (int)SecondsPlayed;
        // For example, 3725 seconds gives 1 hour, 62 % 60 = 2 minutes and 5 seconds, so "1:02:05";
        // hours are not wrapped, so 90000 seconds gives "25:00:00".
        return string.Format("{0}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
    }

    /// <summary>
    /// These setters overwrite, so callers add to the value they read, as Level does with ++ and
    /// +=.
    /// </summary>
    public static int AllTimeEventsPlayed { get { return Get("EventsPlayed"); } set { Set("EventsPlayed", value); } }
    public static int AllTimeEventsWinned { get { return Get("EventsWinned"); } set { Set("EventsWinned", value); } }
    public static int AllTimeCrossedFinishFirst { get { return Get("FinishFirst"); } set { Set("FinishFirst", value); } }
    public static int AllTimePerfectRaces { get { return Get("PerfectRaces"); } set { Set("PerfectRaces", value); } }
    public static int AllTimeReachedCP { get { return Get("ReachedCP"); } set { Set("ReachedCP", value); } }
    public static int AllTimeDriftedCP { get { return Get("DriftedCP"); } set { Set("DriftedCP", value); } }
    public static int AllTimePointsCollected { get { return Get("PointsCollected"); } set { Set("PointsCollected", value); } }
    public static int AllTimeMetersDrifted { get { return Get("MetersDrifted"); } set { Set("MetersDrifted", value); } }
    // These three keep the highest value ever set.
    public static int AllTimeLongestDrift { get { return Get("LongestDrift"); } set { SetMax("LongestDrift", value); } }
    public static int HighestPointsInOneDrift { get { return Get("BestDrift"); } set { SetMax("BestDrift", value); } }
    public static int HighestPointsInOneRace { get { return Get("BestRace"); } set { SetMax("BestRace", value); } }
    #endregion

    /// <summary>
    /// PlayerPrefs.Save writes the changed keys to disk now rather than waiting for the application
    /// to quit.
    /// </summary>
    public static void Save() { PlayerPrefs.Save(); }
}
