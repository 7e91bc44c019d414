// Stands in for Unity Standard Assets' WaypointProgressTracker: the target and progress point transforms.
using UnityEngine;

public class WaypointProgressTracker : MonoBehaviour
{
    public Transform target;
    public Transform progressPoint;
}
