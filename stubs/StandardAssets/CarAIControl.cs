// Stands in for Unity Standard Assets' CarAIControl: the AI driver's switch and brake value.
using UnityEngine;

public class CarAIControl : MonoBehaviour
{
    public bool driving;
    public float indexbreak;
}
