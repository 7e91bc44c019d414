/*
 * Bobs the object vertically and swings its yaw between its start angle and 180 degrees past it.
 */
using UnityEngine;

public class RotateMarker : MonoBehaviour {

	private Vector3 currentrotation, StartRotation;
	
	void Start () {
		StartRotation = transform.rotation.eulerAngles;
	}

	void Update () {
		// Adds an offset each frame that runs from +0.1 down to -0.1 and back, so the motion
		// accumulates; it is skipped while deltaTime is zero.
		if(Time.deltaTime > 0)transform.position += Vector3.up * (0.1f - Mathf.PingPong(Time.time/2, 0.2f));
		currentrotation = StartRotation + Vector3.up * Mathf.PingPong(Time.time*360, 180);
		transform.localRotation = Quaternion.Euler(currentrotation);
	}
}
