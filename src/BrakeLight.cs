using UnityEngine;

public class BrakeLight : MonoBehaviour {
    public CarController car;

    public GameObject halobrake;
    public GameObject haloback; 

	/// <summary>
	/// Both halos reset each step, then the brake halo lights on brake input.
	/// </summary>
	void FixedUpdate () {

        halobrake.SetActive(false); 
        haloback.SetActive(false);
	
		if (car.BrakeInput > 0){	
		halobrake.SetActive(true); 
		}
		// && binds tighter than ||, so the BrakeInput check applies only to Input.GetAxis, not to
		// CrossPlatformInput.
		if (CrossPlatformInput.GetAxis("Vertical") < 0 || Input.GetAxis("Vertical") < 0 && car.BrakeInput == 0){
		haloback.SetActive(true);
		} 
	}
}
