/*
 * On start, raises the stored cash and rating to set minimums, and saves a screenshot each time P
 * is pressed.
 */
using UnityEngine;

public class Temp_test_CashAdder : MonoBehaviour {

    static Temp_test_CashAdder instance;

    public int DesiredCash = 1000000;
    public int DesiredRating = 35000;
	// Use this for initialization
	void Awake () {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
	}


    void Start()
    {
        Debug.Log("ADDING CASH TO TEST!"); 
        // Only tops up: with 400000 cash it adds 600000, and with more than the target nothing
        // changes.
        if (UserData.currentCash() < DesiredCash)
        UserData.AddCash(DesiredCash - UserData.currentCash());

        if (UserData.currentRating() < DesiredRating)
        UserData.AddRating(DesiredRating - UserData.currentRating());
    }
	
	// Update is called once per frame
	void Update () {
 	if (Input.GetKeyDown(KeyCode.P))
	{
		Debug.Log(0);
		// The file name uses whole seconds since the level loaded, and the factor 3 triples the
		// screenshot resolution.
		Application.CaptureScreenshot (Application.dataPath + "/" + Mathf.RoundToInt(Time.timeSinceLevelLoad).ToString() + "shot.png", 3);
	}
 }
}
