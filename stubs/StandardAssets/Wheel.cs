// Stands in for the car's wheel script: the suspension offset Suspension.cs reads.
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public float suspensionSpringPos;
}
