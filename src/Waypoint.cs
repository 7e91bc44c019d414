using UnityEngine;

/// <summary>
/// A point the race HUD marks; IconTint colours its off-screen arrow.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public Color IconTint = Color.white;
}
