/*
 * Spins an interior steering wheel with the car's steering: each frame, the root CarController's
 * steer input times -270 degrees replaces one chosen local Euler axis, and the rotation eases
 * toward that target.
 */
using UnityEngine;
using UnityEngine.UI;

public enum XYZ
{
    x,y,z
}

public class InterorWheelRotate : MonoBehaviour {

    public XYZ xyz = XYZ.y;
    private CarController controller;
    private float maxAngle = 270f;
    private float m_steer
    {
        get{
            if(controller !=null)
            return controller.CurrentSteerInput;
          // With no CarController, the chosen axis eases back to zero.
          return 0;
          }
    }
	// Use this for initialization
	void Start () {
        controller = transform.root.GetComponent<CarController>();
	}
	
	// Update is called once per frame
	void Update () {
       
        Vector3 localRot = transform.localRotation.eulerAngles;      
        switch (xyz)
        {
            case XYZ.x:
                localRot.x = -m_steer * maxAngle;
                break;
            case XYZ.y:
                localRot.y = -m_steer * maxAngle;
                break;
            case XYZ.z:
                localRot.z = -m_steer * maxAngle;
                break;
        }
        
        // At 60 fps the factor is 3/60 = 0.05, closing about 5% of the remaining gap each frame.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(localRot), Time.deltaTime* 3.0f);
	}
}
