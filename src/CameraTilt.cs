/*
 * Rolls the object around its local Z axis to follow device tilt, restores its starting rotation
 * when disabled, and saves a screenshot when P is pressed.
 */
using UnityEngine;

public class CameraTilt : MonoBehaviour
{

	public bool CameraFollowTilt;
	[SerializeField]
	private int MaxTiltAngle = 60;
	/// <summary>
	/// Saved in OnEnable and restored in OnDisable.
	/// </summary>
	private Quaternion StartRotation;



	// Use this for initialization
	void OnEnable ()
	{
		StartRotation = transform.localRotation;
	}

	void OnDisable()
	{
		transform.localRotation = StartRotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Target roll is -acceleration.x * MaxTiltAngle * |acceleration.y|, so x=0.5 and y=-1 give
		// -30 degrees.
		if (CameraFollowTilt)
			transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0,0,-Input.acceleration.x*MaxTiltAngle*Mathf.Abs(Input.acceleration.y)), Time.deltaTime);

		if (Input.GetKeyDown(KeyCode.P))
		{

			Debug.Log(Application.dataPath + "/" + Mathf.RoundToInt(Time.timeSinceLevelLoad) + ".png");

			// Named by whole seconds since level load and captured at three times the screen
			// resolution.
			Application.CaptureScreenshot(Application.dataPath + "/" + Mathf.RoundToInt(Time.timeSinceLevelLoad) + ".png", 3);

		}
	}
}
