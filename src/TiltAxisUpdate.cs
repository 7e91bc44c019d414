/*
 * Feeds the shared "Horizontal" and "Vertical" virtual axes from device tilt and the first touch,
 * so that other scripts can read them. Tilt drives Horizontal. A touch below 65% of the screen
 * height pushes Vertical toward -1 on the left half and +1 on the right half, and with no touch
 * Vertical returns to 0. Both axes change by at most TiltSens per second. The indicator images
 * follow the touch and brighten on the active side, while the other side snaps back to its start
 * position at 0.2 alpha. OnEnable fetches or creates the axes and records those start positions,
 * so it must run before Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiltAxisUpdate : MonoBehaviour {
	
	CrossPlatformInput.VirtualAxis DownUpaxis;
	CrossPlatformInput.VirtualAxis LeftRightaxis;
	[SerializeField] private float MaxTiltRange = 5;
	[SerializeField] private int TiltSens = 6;
	private float screenCenter,InputValue,HighestTouchPos;

	[SerializeField] private RawImage TouchPositionL, TouchPositionR, InnerL, InnerR;
	private Vector2 StartPosL,StartPosR;

	void OnEnable() {
		// set axises to corresponding virtual axises (we can then read the values from the axises in other scripts)
		LeftRightaxis = CrossPlatformInput.VirtualAxisReference("Horizontal") ?? new CrossPlatformInput.VirtualAxis("Horizontal");
		DownUpaxis = CrossPlatformInput.VirtualAxisReference("Vertical") ?? new CrossPlatformInput.VirtualAxis("Vertical");

		// Integer division, so a width of 1081 gives 540.
		screenCenter = Screen.width / 2;
		// Touches above this height are ignored entirely.
		HighestTouchPos = Screen.height * 0.65f;
		//Enable
		TouchPositionL.enabled = true;
		TouchPositionR.enabled = true;
		InnerL.enabled = true;
		InnerR.enabled = true;
		TouchPositionL.rectTransform.rotation = Quaternion.Euler (0,0,180);
		TouchPositionR.rectTransform.rotation = Quaternion.Euler (0,0,0);
		// Captured after the rotations are set, and used every frame to put idle indicators back.
		StartPosL = TouchPositionL.rectTransform.position;
		StartPosR = TouchPositionR.rectTransform.position;

		// Set both axises to the center
		LeftRightaxis.Update(0);
		DownUpaxis.Update(0);
	}

	void OnDisable() {
		TouchPositionL.enabled = false;
		TouchPositionR.enabled = false;
		InnerL.enabled = false;
		InnerR.enabled = false;
		if(LeftRightaxis != null)LeftRightaxis.Update (0);
		if(DownUpaxis != null)DownUpaxis.Update (0);
	}

	void Update () {
		//Get Input
		InputValue = Mathf.Clamp (Input.acceleration.x * Mathf.Abs( Input.acceleration.x) * MaxTiltRange,-1,1);
		// With TiltSens 6, crossing the full -1..1 range takes at least 1/3 s.
		LeftRightaxis.Update(Mathf.MoveTowards(LeftRightaxis.GetValue,InputValue,Time.deltaTime * TiltSens));

		if(Input.touchCount > 0) {
			// A touch that is too high leaves Vertical and all images as they were, so the last
			// value holds.
			if(Input.GetTouch(0).position.y < HighestTouchPos) {
				//Left Up
				if(Input.GetTouch(0).position.x < screenCenter) {
					TouchPositionL.rectTransform.position = Input.GetTouch(0).position;
					InnerL.rectTransform.position = Input.GetTouch(0).position;
					TouchPositionL.color = Color.Lerp(TouchPositionL.color,Color.white,Time.deltaTime * 5);
					InnerL.color = Color.Lerp(InnerL.color,Color.white,Time.deltaTime * 5);
					
					TouchPositionR.rectTransform.position = StartPosR;
					InnerR.rectTransform.position = StartPosR;
					TouchPositionR.color = new Color(1,1,1,0.2F);
					InnerR.color = new Color(1,1,1,0.2F);
					
					DownUpaxis.Update(Mathf.MoveTowards(DownUpaxis.GetValue,-1,Time.deltaTime * TiltSens));
				}
				//Right Down
				else if(Input.GetTouch(0).position.x > screenCenter) {
					TouchPositionL.rectTransform.position = StartPosL;
					InnerL.rectTransform.position = StartPosL;
					TouchPositionL.color = new Color(1,1,1,0.2F);
					InnerL.color = new Color(1,1,1,0.2F);
					
					TouchPositionR.rectTransform.position = Input.GetTouch(0).position;
					InnerR.rectTransform.position = Input.GetTouch(0).position;
					TouchPositionR.color = Color.Lerp(TouchPositionR.color,Color.white,Time.deltaTime * 5);
					InnerR.color = Color.Lerp(InnerR.color,Color.white,Time.deltaTime * 5);

					DownUpaxis.Update(Mathf.MoveTowards(DownUpaxis.GetValue,1,Time.deltaTime * TiltSens));
				}
			}
		}
		//Idle
		else {
			// Vertical eases back to zero at the same TiltSens rate.
			DownUpaxis.Update(Mathf.MoveTowards(DownUpaxis.GetValue,0,Time.deltaTime * TiltSens));

			TouchPositionL.rectTransform.position = StartPosL;
			InnerL.rectTransform.position = StartPosL;
			TouchPositionL.color = new Color(1,1,1,0.2F);
			InnerL.color = new Color(1,1,1,0.2F);
			
			TouchPositionR.rectTransform.position = StartPosR;
			InnerR.rectTransform.position = StartPosR;
			TouchPositionR.color = new Color(1,1,1,0.2F);
			InnerR.color = new Color(1,1,1,0.2F);
		}
	}
}
