/*
 * Plays one randomly chosen clip from clips on the required AudioSource at start, on loop.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{



    public AudioClip[] clips;

    AudioSource source;

    // Use this for initialization
    void Start()
    {

        if (source == null)
        {

            source = GetComponent<AudioSource>();
        }

        // Integer Range excludes its maximum, so 3 clips give index 0, 1 or 2.
        int i = Random.Range(0, clips.Length);

        source.clip = clips[i];
        source.Play();
        source.loop = true;



    }


}
