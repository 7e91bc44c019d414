using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Soundtrackcontroller : MonoBehaviour
{
	private AudioSource thisSource;
    private float sourceVolume = 0.5f;

	void Awake () 
    {
        thisSource = GetComponent<AudioSource>();
        Init();
    }

    private void Init()
    {
        sourceVolume = Mathf.Clamp01(UserData.Volume());
        // With a saved volume of zero no fade runs, and the source keeps its Inspector volume.
        if (sourceVolume <= 0)
        {
            return;
        }

        StartCoroutine(FadeInVolume());
    }

    void Start()
    {
        thisSource.Play();
    }

    /// <summary>
    /// Fades volume up toward the saved level. Lerp only approaches the target, so the loop ends
    /// once the volume is within 0.001 of it, and then sets it exactly.
    /// </summary>
    IEnumerator FadeInVolume()
    {
        while (Mathf.Abs(thisSource.volume - sourceVolume) > 0.001f)
        {
           yield return null;
           thisSource.volume = Mathf.Lerp(thisSource.volume, sourceVolume, Time.deltaTime);
        }
        thisSource.volume = sourceVolume;
    }
}
