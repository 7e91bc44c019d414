/*
 * Fills a statistics panel with lifetime totals from UserData, formatting each number with
 * IntString.Int2StringSorted and adding a unit suffix, " m" for distances and " p" for points. The
 * fields are refreshed in both Start and OnEnable, so the panel shows current totals each time it
 * is opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsFields : MonoBehaviour
{
    [SerializeField]
    private Text TimePlauedField;
    [SerializeField]
    private Text EventsPlayWinField;
    [SerializeField]
    private Text ReachFinishFirst;
    [SerializeField]
    private Text PerfectRaces;
    [SerializeField]
    private Text CPReached;
    [SerializeField]
    private Text CPDrifted;
    [SerializeField]
    private Text LongestDrift;
    [SerializeField]
    private Text HighestPointsDrift;
    [SerializeField]
    private Text HighestPointsRace;
    [SerializeField]
    private Text DriftedMeters;
    [SerializeField]
    private Text PointsCollected;

    void Start()
    {
        RefreshFields();
    }

    void OnEnable()
    {
        RefreshFields();
    }

    private void RefreshFields()
    {
        // Played time already arrives from UserData as text, so it is the one field not formatted
        // here.
        TimePlauedField.text = UserData.PlayedTime();
        // Events are shown as played and won counts side by side, separated by a slash.
        EventsPlayWinField.text = IntString.Int2StringSorted(UserData.AllTimeEventsPlayed) + " / " + IntString.Int2StringSorted(UserData.AllTimeEventsWinned);
        ReachFinishFirst.text = IntString.Int2StringSorted(UserData.AllTimeCrossedFinishFirst);
        PerfectRaces.text = IntString.Int2StringSorted(UserData.AllTimePerfectRaces);
        CPReached.text = IntString.Int2StringSorted(UserData.AllTimeReachedCP);
        CPDrifted.text = IntString.Int2StringSorted(UserData.AllTimeDriftedCP);
        LongestDrift.text = IntString.Int2StringSorted(UserData.AllTimeLongestDrift) + " m";
        HighestPointsDrift.text = IntString.Int2StringSorted(UserData.HighestPointsInOneDrift) + " p";
        HighestPointsRace.text = IntString.Int2StringSorted(UserData.HighestPointsInOneRace) + " p";
        DriftedMeters.text = IntString.Int2StringSorted(UserData.AllTimeMetersDrifted) + " m";
        PointsCollected.text = IntString.Int2StringSorted(UserData.AllTimePointsCollected) + " p";
    }
}
