// Stands in for Unity Standard Assets' CarController: the car's values, set by the host; no physics.
using UnityEngine;

public class CarController : MonoBehaviour
{
    public float CurrentSpeed;
    public float AvgSkid;
    public float AccelInput;
    public float BrakeInput;
    public float CurrentSteerInput;
    public bool anyDisGround;
    public float MaxSpeed;
    public float MaxTorque;
    public float SteeringResponseSpeed;
    public float BrakePower;

    public void assignSpeedTorqueHandlingBrake(float speed, float torque, float handling, float brake)
    {
        MaxSpeed = speed;
        MaxTorque = torque;
        SteeringResponseSpeed = handling;
        BrakePower = brake;
    }

    // The player's car takes its inputs from the control schemes' axes.
    void FixedUpdate()
    {
        if (!CompareTag("Player"))
            return;
        float v = CrossPlatformInput.GetAxis("Vertical");
        CurrentSteerInput = Mathf.Clamp(CrossPlatformInput.GetAxis("Horizontal"), -1f, 1f);
        AccelInput = Mathf.Clamp(v, 0f, 1f);
        BrakeInput = -Mathf.Clamp(v, -1f, 0f);
    }
}
