/*
 * Runs the race scene. Awake turns the saved sound setting into a 0 or 1 listener volume, and
 * Start activates only the control scheme whose index the settings hold. Each Update applies that
 * volume and clears the checkpoint UI flags a second after they were raised. While RaceStatus is
 * "started", Update also calls status(false) on each unfinished AI car that has reached
 * CheckpointsToFinish. Once the player's car reaches that count, EndRace ranks the racers through
 * AiCountSort, adds the race to the stats in UserData and saves them; it runs once because it sets
 * RaceStatus to "ended" first.
 */
using UnityEngine;

/// <summary>
/// The race scene's manager: sound and night settings, the control scheme chosen in the settings,
/// the ranking of the racers, the checkpoint UI and the end of the race with its stats.
/// </summary>
public class Level : MonoBehaviour
{
    public enum UIAnimationStates { CPreached, CPdrifted }

    public static Level Instance { get; private set; }

    /// <summary>The saved volume while sound is on, else 0.</summary>
    public static float SoundValue
    {
        // Sound Off gives 0 whatever volume is stored; with no saved sound setting CanPlaySound
        // gives On, so the volume's default of 0.5 applies.
        get { return UserData.CanPlaySound() != UserData.SoundState.Off ? UserData.Volume() : 0f; }
    }

    public bool canPlaySoundbool;
    // Sound level 1 or 0; SlowMo fades it.
    public float canPlaySound;

    public bool isNightLevel;
    public float LevelHardless = 1f;
    public bool playerCanUseWrongWay = true;
    public int CheckpointsToFinish = 10;

    public GameObject Player;
    public WaypointProgressTracker PlayerProgress;
    public AIpoints[] AiCars;
    public Animator UIAnimator;

    // One object per control scheme; ContolTypeID 0..3 picks them in this order.
    public GameObject AxisUpdateScheme;
    public GameObject AxisUpdateButtonTypeScheme;
    public GameObject AxisUpdateSwipeScheme;
    public GameObject TiltAxisUpdateScheme;

    public string RaceStatus;
    public System.Action AiCountSort;
    public SortInt Ranking = new SortInt();

    /// <summary>
    /// Looked up on the Player object in Start, and used by both Update and EndRace, so Player must
    /// carry a Poitns component.
    /// </summary>
    Poitns playerPoints;
    float uiAnimTime;

    void Awake()
    {
        Instance = this;
        canPlaySoundbool = UserData.CanPlaySound() != UserData.SoundState.Off;
        canPlaySound = canPlaySoundbool ? 1f : 0f;
        // EndRace calls this delegate rather than SortRacers itself, so whatever is assigned to
        // the public field afterwards is what ranks the racers.
        AiCountSort = SortRacers;
    }

    void Start()
    {
        playerPoints = Player.GetComponent<Poitns>();
        GameObject[] schemes = { AxisUpdateScheme, AxisUpdateButtonTypeScheme, AxisUpdateSwipeScheme, TiltAxisUpdateScheme };
        // The saved index selects one of the four schemes; an index outside 0..3 leaves all four
        // inactive.
        int scheme = UserData.ContolTypeID();
        for (int i = 0; i < schemes.Length; i++)
            schemes[i].SetActive(i == scheme);
        RaceStatus = "started";
    }

    void Update()
    {
        // Written every frame, so a fade of canPlaySound reaches the listener at once.
        AudioListener.volume = canPlaySound;
        // Checkpoint animation bools are held for a second, then cleared.
        if (uiAnimTime > 0 && Time.time - uiAnimTime > 1f)
        {
            UIAnimator.SetBool(UIAnimationStates.CPreached.ToString(), false);
            UIAnimator.SetBool(UIAnimationStates.CPdrifted.ToString(), false);
            uiAnimTime = 0;
        }
        if (RaceStatus != "started")
            return;
        foreach (AIpoints ai in AiCars)
            if (!ai.isfinished && ai.ReachedCheckpoints >= CheckpointsToFinish)
                ai.status(false);
        if (playerPoints.CheckpointsReached >= CheckpointsToFinish)
            EndRace();
    }

    public void RunUIAnims(UIAnimationStates state)
    {
        // The Animator parameter is the enum member's name, so the Animator's bool parameters must
        // be named exactly CPreached and CPdrifted.
        UIAnimator.SetBool(state.ToString(), true);
        uiAnimTime = Time.time;
    }

    void SortRacers()
    {
        // SortPoints gets the player plus as many of the first two AI cars as exist.
        if (AiCars.Length == 0)
            Ranking.SortPoints(playerPoints);
        else if (AiCars.Length == 1)
            Ranking.SortPoints(playerPoints, AiCars[0]);
        else
            Ranking.SortPoints(playerPoints, AiCars[0], AiCars[1]);
    }

    void EndRace()
    {
        RaceStatus = "ended";
        playerPoints.Collectpoints();
        AiCountSort();
        // Stays true only if no AI car already has isfinished set when the player ends; every AI
        // car then gets status(false).
        bool finishedFirst = true;
        foreach (AIpoints ai in AiCars)
        {
            if (ai.isfinished) finishedFirst = false;
            ai.status(false);
        }
        int points = playerPoints.collectedpoints;
        UserData.AllTimeEventsPlayed++;
        // Compared by object name, so a win counts only when the ranking's top name equals the
        // player object's name.
        if (Ranking.FirstPlaceName == playerPoints.name) UserData.AllTimeEventsWinned++;
        if (finishedFirst) UserData.AllTimeCrossedFinishFirst++;
        if (playerPoints.isPerfectRace) UserData.AllTimePerfectRaces++;
        UserData.AllTimeReachedCP += playerPoints.CheckpointsReached;
        UserData.AllTimeDriftedCP += playerPoints.CheckpointsDrifted;
        UserData.AllTimePointsCollected += points;
        // The setter keeps the larger value: with 800 stored, a race of 500 points leaves 800.
        UserData.HighestPointsInOneRace = points;
        UserData.AllTimeMetersDrifted += playerPoints.MetersDrifted;
        UserData.Save();
    }
}
