/*
 * Scores the player's drifts and tracks checkpoints and driving direction. FixedUpdate finds the
 * direction from the progress markers, then drifting from CarController skid, speed and slip
 * angle. Drift points build up in m_points, and Collectpoints banks them into m_collectedpoints
 * after a 1.5 second pause. The multiplier bonusMultyply rises when the car drifts through Conus
 * triggers. Collisions can reset the multiplier, or wipe unbanked points. SortInt ranks the
 * player's banked total against one or two AIpoints totals.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody))]
public class Poitns : MonoBehaviour
{

	[SerializeField] private CarController carController;
	/// <summary>
	/// Integer division rounds down to a multiple of ten, for example 137 becomes 130, while
	/// m_collectedpoints keeps the exact total.
	/// </summary>
	public int collectedpoints{ 
		get
		{
			return m_collectedpoints / 10 * 10;
		}
	}
    public int ReachedCheckpoints;
	public int m_collectedpoints;
	private int m_points;
	public int points{ 
		get
		{
			return m_points / 10 * 10;
		}
	}
    private float time;
    public bool isdrifting;
    public int bonusMultyply = 1;
    private float m_currMetersDrifting;
    private float m_metersDrifted;
    private int m_currLongestDrift;
	public int MetersDrifted{ 
		get {
			return Mathf.RoundToInt(m_metersDrifted);
		}
	}
	public int CurrMetersDrifting{ 
		get {
			return Mathf.RoundToInt(m_currMetersDrifting);
		}
	}
	public int currLongestDrift{ 
		get {
			return m_currLongestDrift;
		} 
		// A negative value resets the record to zero. Any other value is stored only if it is
		// larger, so the field keeps the longest drift passed in.
		set {
			if (value < 0) {
				m_currLongestDrift = 0;
			} else if (m_currLongestDrift < value) {
				m_currLongestDrift = value;
			}
		}
	}
    [SerializeField] AudioSource sourcebonus;
    [SerializeField] AudioSource reachCheckpoint;
    [SerializeField] Transform Points_trigger;
    private int lastReachedCheckpoints;
    Rigidbody ThisRigidBody;
    private Transform ThisTransform;

    [HideInInspector]
    public bool candrift = true;
    private float DriftAngleClamp;
    bool _isDirectionTrue = true;
    public bool IsDirectionTrue
    {
        // If the level does not allow wrong-way driving, the getter always reports true, though
        // FixedUpdate still writes the stored flag.
        get { 
            if(Level.Instance.playerCanUseWrongWay)
                return _isDirectionTrue;
            else
                return true;
        }
        set { _isDirectionTrue = value; }
    }
    bool _isDirectedToForward = true;
    [HideInInspector]
    public bool isDirectedToForward
    {
        get { 
            if(Level.Instance.playerCanUseWrongWay)
                return _isDirectedToForward;
            else
                return true;
        }
        set { _isDirectedToForward = value; }
    }
	private static Poitns instance;
	public static Poitns Instance
	{
		get{ return instance; }
	}
	/// <summary>
	/// The first instance claims the static slot. A later one destroys only this component and
	/// returns before caching its Rigidbody.
	/// </summary>
	private void Awake()
	{
		if (instance)
		{
			DestroyImmediate(this);
			return;
		}
		instance = this;
		ThisRigidBody = GetComponent<Rigidbody>();
		ThisTransform = transform;
	}

	private void Start()
	{
		if (!carController)
		{
			carController = GetComponent<CarController>();
		}
	}


    private float skidding;
	private int m_CheckpointsReached;
	public int CheckpointsReached
	{
		get{
			return m_CheckpointsReached;
		}
		// Every CheckpointsReached++ goes through this setter, so each increment also plays the
		// CPreached UI animation.
		set{
			Level.Instance.RunUIAnims(Level.UIAnimationStates.CPreached);
			m_CheckpointsReached = value;
		}
	}
	private int m_CheckpointsDrifted;
	public int CheckpointsDrifted
	{
		get{
			return m_CheckpointsDrifted;
		}
		set{
			Level.Instance.RunUIAnims(Level.UIAnimationStates.CPdrifted);
			m_CheckpointsDrifted = value;
		}
	}
    private void FixedUpdate()
    {
        if (sourcebonus.volume != Level.SoundValue)
			sourcebonus.volume = reachCheckpoint.volume = Level.SoundValue;
        // ReachedCheckpoints is written elsewhere. Comparing it with the last value seen handles
        // each change once. The sound and count happen only while the total does not pass
        // CheckpointsToFinish, but the last value updates either way.
        if (lastReachedCheckpoints != ReachedCheckpoints)
        {
            if (Level.Instance.CheckpointsToFinish >= ReachedCheckpoints)
            {
                reachCheckpoint.Play();
                CheckpointsReached++;
            }
            lastReachedCheckpoints = ReachedCheckpoints;
        }
        // This is the angle between the line to the progress target and the line to
        // Points_trigger. Above 120 degrees the car counts as facing backwards.
        float angleToTarget = Vector3.Angle(Level.Instance.PlayerProgress.target.position - transform.position, Points_trigger.position - transform.position);
        if (angleToTarget > 120)
            isDirectedToForward = false;
        else
            isDirectedToForward = true;
        if ((Level.Instance.PlayerProgress.progressPoint.position - transform.position).magnitude < 20 && angleToTarget < 90)
            IsDirectionTrue = true;
        else
            IsDirectionTrue = false;
        // This maps AvgSkid 0.5 to 0 and 1 to 1. The drift test below needs skidding above 0.5,
        // which means AvgSkid above 0.75, since (0.75*3-1.5)/1.5 = 0.5.
        skidding = (carController.AvgSkid * 3 - 1.5f) / 1.5f;
        // The slip angle between heading and velocity, divided by 90 and clamped. At 45 degrees it
        // is 0.5, and the 0.1 threshold is about 9 degrees.
        DriftAngleClamp = Mathf.Clamp01(Vector3.Angle(ThisTransform.forward, ThisRigidBody.velocity) / 90);
		if (skidding > 0.5f && carController.CurrentSpeed > 5 && IsDirectionTrue && candrift && DriftAngleClamp > 0.1f)
        {
            isdrifting = true;
            // For example, skidding 0.8 at speed 20 with a factor of 0.5 adds 8 points this step.
            // Resetting time to 1.5 restarts the grace period.
            m_points += (int)Math.Ceiling(skidding * carController.CurrentSpeed * DriftAngleClamp);
            time = 1.5f;
			m_currMetersDrifting += rigidbody.velocity.magnitude * Time.fixedDeltaTime;
        }
        else
        {
            isdrifting = false;
        }
        // The timer counts down after drifting stops. A new drift before it runs out resets it, so
        // chained drifts bank as one.
        if (!isdrifting)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
            }
            else if(m_points > 0)
            {
                Collectpoints();
            }
        }
    }

    /// <summary>
    /// With 257 points at multiplier 3, 771 is added to the total and 770 goes to
    /// HighestPointsInOneDrift. The distance bookkeeping below runs even when there are no points.
    /// </summary>
    public void Collectpoints()
    {
        if (m_points > 0)
        {
			UserData.HighestPointsInOneDrift = bonusMultyply*m_points / 10 * 10;
            m_collectedpoints += bonusMultyply*m_points;
            m_points = 0;
            bonusMultyply = 1;
			Level.Instance.AiCountSort();
        }
		UserData.AllTimeLongestDrift = CurrMetersDrifting;
		currLongestDrift = Mathf.RoundToInt(m_currMetersDrifting);
		m_metersDrifted += m_currMetersDrifting;
		m_currMetersDrifting = 0;
    }
    public bool isPerfectRace = true;
    /// <summary>
    /// A Dangerous hit wipes unbanked points, the multiplier, the current drift distance and the
    /// perfect flag. A Conus hit only resets the multiplier.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Dangerous")
        {
            m_points = 0;
            bonusMultyply = 1;
            isPerfectRace = false;
			m_currMetersDrifting = 0;
        }
        else if (collision.collider.tag == "Conus")
        {
            bonusMultyply = 1;
        }
    }
    private Vector3 lastMultiplyPosition;
    private bool canGetMultiply = true;
    /// <summary>
    /// Vector3.zero means no position is stored yet. Within 15 units of the last stored spot
    /// nothing is awarded, and the spot updates even on rejection. The multiplier caps at 6.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (isdrifting && other.tag == "Conus")
        {
            if (lastMultiplyPosition != Vector3.zero)
            {
                if (Vector3.Distance(transform.position, lastMultiplyPosition) < 15)
                    canGetMultiply = false;
                else
                    canGetMultiply = true;
            }
            lastMultiplyPosition = transform.position;
            if (canGetMultiply)
            {
                if (bonusMultyply < 6)
                {
                    bonusMultyply++;
                }
                CheckpointsDrifted++;
                sourcebonus.Play();
            }
        }
    }
    /// <summary>
    /// This repeats the enter logic every physics step inside a Conus. Since the stored spot
    /// refreshes each call, another award needs 15 units of travel between two consecutive checks.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (isdrifting && other.tag == "Conus")
        {
            if (lastMultiplyPosition != Vector3.zero)
            {
                if (Vector3.Distance(transform.position, lastMultiplyPosition) < 15)
                    canGetMultiply = false;
                else
                    canGetMultiply = true;
            }
            lastMultiplyPosition = transform.position;
            if (canGetMultiply)
            {
                if (bonusMultyply < 6)
                {
                    bonusMultyply++;
                }
                CheckpointsDrifted++;
                sourcebonus.Play();
            }
        }
    }
}
/// <summary>
/// The getters report 0 for any score of 30 or less.
/// </summary>
public class SortInt
{
    private int m_FirstPlace,m_SecondPlace,m_ThirdPlace;
	public string FirstPlaceName,SecondPlaceName,ThirdPlaceName;
    public int FirstPlace
    {
        get
        {
			return m_FirstPlace>30?m_FirstPlace:0;
        }
    }
    public int SecondPlace
    {
        get
        {
			return m_SecondPlace>30?m_SecondPlace:0;
        }
    }
    public int ThirdPlace
    {
        get
        {
            return m_ThirdPlace>30?m_ThirdPlace:0;
        }
        set
        {
            m_ThirdPlace = value;
        }
    }
    public void SortPoints(Poitns playerpoints)
    {
		this.m_FirstPlace = playerpoints.collectedpoints;
		FirstPlaceName = playerpoints.name;
    }
    /// <summary>
    /// Equal totals place the AI first, because the test is strictly greater.
    /// </summary>
    public void SortPoints(Poitns playerpoints, AIpoints Ai01points)
    {
        if (playerpoints.collectedpoints > Ai01points.collectedpoints)
        {
			m_FirstPlace =  playerpoints.collectedpoints;
			FirstPlaceName = playerpoints.name;
            m_SecondPlace = Ai01points.collectedpoints;
			SecondPlaceName = Ai01points.name;
        }
        else
        {
			m_FirstPlace =  Ai01points.collectedpoints;
			FirstPlaceName = Ai01points.name;
            m_SecondPlace = playerpoints.collectedpoints;
			SecondPlaceName = playerpoints.name;
        }
    }
    /// <summary>
    /// For example, totals 500, 200 and 300 with fields at 0 give 500, 300 and 200. Equal totals
    /// match the same place, and the racer checked later overwrites its name.
    /// </summary>
    public void SortPoints(Poitns playerpoints, AIpoints Ai01points, AIpoints Ai02points)
    {
        int[] SortThese = new int[3]{playerpoints.collectedpoints,Ai01points.collectedpoints,Ai02points.collectedpoints};
        for (int i = 0; i < SortThese.Length; i++)
        {
            //If Current is higher, replace the old High score
			if (SortThese [i] > m_FirstPlace) {
				m_FirstPlace = SortThese [i];
			}
        }
        for (int i = 0; i < SortThese.Length; i++)
        {
            //If Current is bigger, but not bigger then the HighestScore, replace the secondScore that you've founded
            if (SortThese[i] > m_SecondPlace && SortThese[i] != m_FirstPlace)
            {
                m_SecondPlace = SortThese[i];
            }
        }
        //Go through one more time to find the last one
        for (int i = 0; i < SortThese.Length; i++)
        {
            //Check if this is the bigger but not biget then highest and Secondhighest
            if (SortThese[i] > m_ThirdPlace && SortThese[i] != m_FirstPlace && SortThese[i] != m_SecondPlace)
            {
                m_ThirdPlace = SortThese[i];
            }
        }
        if (playerpoints.collectedpoints == m_FirstPlace)
        {
            FirstPlaceName = playerpoints.name;
        }
        else if(playerpoints.collectedpoints == m_SecondPlace)
        {
            SecondPlaceName = playerpoints.name;
        }
        else if (playerpoints.collectedpoints == m_ThirdPlace)
        {
            ThirdPlaceName = playerpoints.name;
        }

        if (Ai01points.collectedpoints == m_FirstPlace)
        {
            FirstPlaceName = Ai01points.name;
        }
        else if (Ai01points.collectedpoints == m_SecondPlace)
        {
            SecondPlaceName = Ai01points.name;
        }
        else if (Ai01points.collectedpoints == m_ThirdPlace)
        {
            ThirdPlaceName = Ai01points.name;
        }

        if (Ai02points.collectedpoints == m_FirstPlace)
        {
            FirstPlaceName = Ai02points.name;
        }
        else if (Ai02points.collectedpoints == m_SecondPlace)
        {
            SecondPlaceName = Ai02points.name;
        }
        else if (Ai02points.collectedpoints == m_ThirdPlace)
        {
            ThirdPlaceName = Ai02points.name;
        }
    }
}
