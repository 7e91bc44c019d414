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
        sourceVolume = UserData.Volume();
        // With a saved volume of zero no fade runs, and the source keeps its Inspector volume.
        if (sourceVolume <= 0)
        {
            return;
        }

        StartCoroutine(Randomizer());
    }

    void Start()
    {
        thisSource.Play();
    }

    /// <summary>
    /// Fades volume up toward the saved level. Lerp only approaches the target, so the loop ends
    /// only once float rounding reaches it exactly.
    /// </summary>
    IEnumerator Randomizer()
    {
        while (thisSource.volume != sourceVolume)
        {
           yield return null;
           thisSource.volume = Mathf.Lerp(thisSource.volume, sourceVolume, Time.deltaTime);
        }
    }
}
