/*
 * Hides the linked object while this one is enabled, and shows it when disabled.
 */
using UnityEngine;

public class onEnableDissableGO : MonoBehaviour {


	[SerializeField] GameObject GOtoEnable;
	
	void OnEnable () {
	  GOtoEnable.SetActive(false);
	}
	void OnDisable () {
	  GOtoEnable.SetActive(true);
	}
}
