// Stands in for Unity Standard Assets' CarAudio: only the rev factor the input radar reads; no sound.
using UnityEngine;

public class CarAudio : MonoBehaviour
{
    public float UIRevFact = 1f;
}
