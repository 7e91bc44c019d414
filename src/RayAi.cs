/*
 * Makes an AI car, whose controller is on the parent object, back away from obstacles. Contact
 * with triggers tagged "Dangerous" or "Conus" sets a flag, and while it is set Update reverses
 * (accel -1) for up to about 3 seconds of accumulated time. When the car is nearly stopped with
 * something ahead, side raycasts choose a steer value from the longer free distance. A crash
 * counter grows while the car is stuck, and once it passes 600 the car is moved to
 * WaypointTargetObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


public class RayAi : MonoBehaviour
{
	private CarController AICar;
    public int crashcount;
	  bool crash;
	bool istriggerentered;
	public float steer, accel;
	float lefthit, righthit;
    
    public Transform WaypointTargetObject;
	private float reverseTime;
    
	void Start ()
	{
        // get the car controller
        AICar = transform.parent.GetComponent<CarController>();
	}
    
    
    void Update ()
    {
		// Integer arguments make this an integer from 7 to 14, since the maximum is excluded.
		float dist =  UnityEngine.Random.Range(7,15);
		// The check runs before accumulation, so reversing stops once more than 3 seconds have
		// built up, although OnTriggerStay can set the flag again.
		if (reverseTime >3) {
			istriggerentered=false;
			reverseTime = 0;
		}
		if (istriggerentered)
		{
			accel = -1;
			reverseTime = reverseTime + Time.deltaTime;
		}
		else
		{
			accel = 0;
		}
    
	      // Moves the parent car, not this sensor object, and then restarts the count.
	      if (crashcount > 600)
              {
                  transform.parent.transform.position = WaypointTargetObject.transform.position;
                  crashcount = 0;
              }

        if (accel == -1)
        {
            RaycastHit hit;
            Ray raycast = new Ray(transform.position, transform.TransformDirection(Vector3.forward));
            Ray raycastleft = new Ray(transform.position, transform.TransformDirection(Vector3.left));
            Ray raycastright = new Ray(transform.position, transform.TransformDirection(Vector3.right));

            if (Physics.Raycast(raycast, out hit))
            {
				// When a trigger is active the distance test is skipped, so only the low-speed
				// condition (CurrentSpeed times 3.6 below 3) matters.
				if ((hit.distance < dist && AICar.CurrentSpeed*3.6 < 3) || (istriggerentered && AICar.CurrentSpeed*3.6<3))
                {
                    accel = -1;
                    Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * hit.distance, Color.white); 

                    // These rays have no length limit, and on a miss the field keeps its value
                    // from an earlier frame.
                    if (Physics.Raycast(raycastleft, out hit))
                    {
                        lefthit = hit.distance;
                    }
                    if (Physics.Raycast(raycastright, out hit))
                    {
                        righthit = hit.distance;
                    }
                    // The larger side distance gives steer 1 for left and -1 for right; equal
                    // distances give 0.
                    if (lefthit > righthit)
                    {
                        steer = 1;
                        Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.left) * lefthit, Color.white);
                    }
                    else if (lefthit < righthit)
                    {
                        steer = -1;
                        Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.right) * righthit, Color.white);
                    }
                    else
                    {
                        steer = 0;
                    }

                }
                else
                    accel = 0;
            }
        }
        else
        {
            // Adds 5 per frame while throttling with no speed after the first 10 seconds, so about
            // 120 such frames reach 600.
            if (AICar.AccelInput > 0  && Time.timeSinceLevelLoad > 10)
            {
                if (AICar.CurrentSpeed <= 0)
                {
                    Debug.Log(crashcount);
                    crashcount += 5;
                }
            }
        }

    }
   
	void OnTriggerEnter(Collider other) {
        if (other.tag == "Dangerous" || other.tag == "Conus")
        {
            istriggerentered = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
		if (other.tag == "Dangerous" || other.tag == "Conus")
        {
            istriggerentered = true;
            // Marks a crash only when the car is slow while touching, and the penalty is applied
            // on exit.
            if (AICar.CurrentSpeed < 3)
                crash = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Dangerous") || other.CompareTag("Conus"))
        {
            istriggerentered = false;
            if (crash)
            {
                // Each slow contact adds 100, so seven of them pass the 600 limit.
                crashcount = crashcount + 100;
                crash = false;
            }
        }
    }


}
