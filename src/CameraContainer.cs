/*
 * On awake, strips every Camera component from this object and its descendants.
 */
using UnityEngine;

public class CameraContainer : MonoBehaviour {

    public ActionCamera[] cameras;
    // Use this for initialization
    void Awake () {
		// The true argument includes inactive children.
		Camera[] _others = GetComponentsInChildren<Camera>(true);
		if (_others != null) {
			for (int i = 0; i < _others.Length; i++) {
				GameObject.Destroy(_others [i]);
			}
		}
    }
}
