/*
 * Rotates by a fixed Euler step each physics tick, independent of frame rate.
 */
using UnityEngine;

public class rotateobj : MonoBehaviour {

	[SerializeField] Vector3 rotatedir = new Vector3 (0, 0.1f, 0);
	void FixedUpdate() {
		gameObject.transform.Rotate (rotatedir);
	}
}
