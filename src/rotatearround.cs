/*
 * Sets the global time scale to 0.3 on wake, then each frame turns toward a point above the target
 * and moves forward.
 */
using UnityEngine;

public class rotatearround : MonoBehaviour {

    public Transform target;
    void Awake()
    {
        Time.timeScale = 0.3f;
    }

    void Update()
    {
        // Aims 1.5 units above the target's origin.
        Vector3 TargetDirection = target.position + new Vector3(0, 1.5f, 0) - transform.position;

        Quaternion TargetRotation = Quaternion.LookRotation(TargetDirection);
        Quaternion CurrentRotation = transform.localRotation;

        transform.localRotation = Quaternion.Slerp(CurrentRotation, TargetRotation, Time.deltaTime);
        transform.Translate(0, 0, 90 * Time.deltaTime);
    }
}
