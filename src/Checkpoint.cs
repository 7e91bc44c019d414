using UnityEngine;

/// <summary>
/// A checkpoint gate of the track: the player's car entering its trigger reaches one more
/// checkpoint. Each gate counts once.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    private bool isReached;

    void OnTriggerEnter(Collider other)
    {
        if (!isReached && other.tag == "Player")
        {
            isReached = true;
            Poitns.Instance.ReachedCheckpoints++;
        }
    }
}
