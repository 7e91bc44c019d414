using UnityEngine;

public class SwitchOnTriggerEnter : MonoBehaviour {

	[SerializeField] private GameObject WhatToEnaleInsteadOfThis;
	/// <summary>
	/// The replacement stays hidden until the trigger fires.
	/// </summary>
	void Awake () {WhatToEnaleInsteadOfThis.SetActive(false);}
	void OnTriggerEnter(Collider other) { // check for trigger
		WhatToEnaleInsteadOfThis.SetActive(true); // enable "disabled" object
		gameObject.SetActive(false); // disable current object
	}
}
