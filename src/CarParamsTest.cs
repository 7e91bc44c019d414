/*
 * Debug tuning panel that reads the player car's speed, torque, steering response and brake power
 * once at start and shows them in four text fields every frame. UI buttons step each value by 5
 * and push all four back to the car together.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarParamsTest : MonoBehaviour
{
    private CarController carController;
	private float start_MaxSpeed;
	private float start_MaxTorque;
	private float start_SteeringResponse;
	private float start_BrakePower;

	public Text T_speed;
	public Text T_accel;
	public Text T_handling;
	public Text T_braking;

    // Use this for initialization
    void Start()
    {
        // Needs an object tagged Player carrying a CarController; the stored copies, not the car,
        // are what the panel shows.
        carController = GameObject.FindGameObjectWithTag("Player").GetComponent<CarController>();
		start_MaxSpeed = carController.MaxSpeed;
		start_MaxTorque = carController.MaxTorque;
		start_SteeringResponse = carController.SteeringResponseSpeed;
		start_BrakePower = carController.BrakePower;
    }
	
	void Update(){
		refresh_CurrentText_UI();
	}

	void refresh_CurrentText_UI(){

		T_speed.text = start_MaxSpeed.ToString();
		T_accel.text = start_MaxTorque.ToString();
		T_handling.text = start_SteeringResponse.ToString();
		T_braking.text = start_BrakePower.ToString();
	}

	//Speed
	public void assignSpeed(bool UPassign){

		if(UPassign){
            // Each press changes the copy by 5 before resending, e.g. 100 becomes 105; values are
            // not clamped.
            start_MaxSpeed += 5f;
		} else {
            start_MaxSpeed -= 5f;
		}
		SetUpPowerOfCar();
	}

	public void assignAcceleration(bool UPassign){
		if(UPassign){
			start_MaxTorque += 5f;
		} else {
			start_MaxTorque -= 5f;
		}
		SetUpPowerOfCar();
	}

	public void assignHandling(bool UPassign){
        
		if(UPassign){
            start_SteeringResponse += 5f;
		} else {
            start_SteeringResponse -= 5f;
		}
		SetUpPowerOfCar();
	}

	public void assignBraking(bool UPassign){
		if(UPassign){
            start_BrakePower += 5f;
		} else {
			start_BrakePower -= 5f;
		}
		SetUpPowerOfCar();
	}

	void SetUpPowerOfCar(){
		// All four values are sent each time, so one change resends the others unchanged.
		carController.assignSpeedTorqueHandlingBrake(start_MaxSpeed, start_MaxTorque, start_SteeringResponse, start_BrakePower);
	}

}
