/*
 * Each frame, moves the object from its start position along its local up axis by the wheel's
 * suspension spring position.
 */
using UnityEngine;

public class Suspension : MonoBehaviour {
	public Wheel wheel;
	private Vector3 originalPosition;
    

	void Start () {
		originalPosition = transform.localPosition;
	}
	
	void Update () {
		transform.localPosition = originalPosition + wheel.suspensionSpringPos * (transform.localRotation * Vector3.up);
	}
}
