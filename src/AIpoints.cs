/*
 * Scores an AI car's drifting. Each physics step turns the car's skid into pending points, and
 * banks them once a short grace time has passed without drifting. A crash loses the pending
 * points. Banked points are scaled by the level's difficulty factor and fire the level's AI
 * ranking callback.
 */
using UnityEngine;

public class AIpoints : MonoBehaviour
{

    [SerializeField]
    private CarController carController;
    public int m_collectedpoints;

    private int m_points;
    private float time;
    private bool isdrifting;

    [HideInInspector]
    public float PointsMultiplyer = 1f;

    private float CollectingTimeIncrement = 0.3f;
    public bool isfinished;
    [HideInInspector]
    public bool candrift = true;
    private float AvgSkid;
    public int ReachedCheckpoints;

    public int collectedpoints
    {
        // Rounds down to a multiple of ten by integer division, so 137 reads as 130; assigned
        // values are discarded.
        get { return m_collectedpoints/10 * 10; }
        set { }
    }

    public int points
    {
        get { return m_points/10 * 10; }
        set { }
    }    

    void Start()
    {
        if (!carController)
        {
            carController = GetComponent<CarController>();
        }
    }

    void FixedUpdate()
    {
        // Shifts skid so only raw values above 0.5 count, e.g. 0.7 gives 0.6.
        AvgSkid = carController.AvgSkid*3f-1.5f;       
        if (AvgSkid > 0 && carController.CurrentSpeed > 5 && candrift)
        {
            isdrifting = true;
        }
        else
        {
            isdrifting = false;
        }

        if (isdrifting)
        {
            // With multiplier 1, skid 0.5 and speed 20: ceil(1*0.5*10) = 5 points per step.
            m_points += (int)System.Math.Ceiling(PointsMultiplyer * AvgSkid * (carController.CurrentSpeed / 2));
            time = CollectingTimeIncrement;
        }

        // Banking waits until 0.3 s pass without drifting and the skid has dropped below the
        // threshold.
        if (time > 0)
        {
            time -= Time.deltaTime;
        }
        else if (AvgSkid < 0 && m_points > 0)
        {
            Collectpoints();
        }
    }

    public void status(bool candrive)
    {
        isfinished = !candrive;
        gameObject.GetComponent<CarAIControl>().driving = candrive;
    }

    public void Collectpoints()
    {
        if (m_points > 0)
        {
            m_collectedpoints += (int)(m_points*Level.Instance.LevelHardless);
            m_points = 0;
            Level.Instance.AiCountSort.Invoke();
        }

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Dangerous" || collision.collider.tag == "Conus")
        {
            // Only unbanked points are lost; collected points stay.
            m_points = 0;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (isdrifting)
        {
            if (other.tag == "AICheckpoint")
            {
                ReachedCheckpoints++;
            }

        }
    }


}
