/*
 * Fades a skid mark and then destroys it after it has been detached from its parent. Start runs as
 * a coroutine and checks once per second. Once the parent is null, it waits persistTime, fades the
 * alpha over fadeDuration and then removes the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class SkidTrail : MonoBehaviour
{
    // The time for which the skidmark will be visible.
    [SerializeField] private float persistTime;
    // the time taken to fade the skidmark once past persistTime
    [SerializeField] private float fadeDuration;
    float startAlpha;


	
	IEnumerator Start()
    {
        for (;;) {
			yield return new WaitForSeconds (1);
			if (transform.parent==null)
        {
            // Captured before fading so each frame scales from the original colour, not from an
            // already-faded one.
            Color startCol = GetComponent<Renderer>().material.color;
            yield return new WaitForSeconds(persistTime);
            var startTime = Time.time;
            while (Time.time < startTime + fadeDuration)
            {
                // Example: with fadeDuration 2, one second in gives i 0.5, so alpha becomes half
                // the starting value.
                var i = Mathf.InverseLerp(startTime, startTime + fadeDuration, Time.time);
                GetComponent<Renderer>().material.color = startCol*new Color(1, 1, 1, 1 - i);
                yield return null;
            }
            Destroy(gameObject);
        }
    }
	}
}
