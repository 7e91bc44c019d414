using UnityEngine;

/// <summary>
/// Shared settings of the waypoint widgets: the camera they project through and how off-screen
/// markers are placed.
/// </summary>
public class WaypointSystem : MonoBehaviour
{
    public enum OffscreenStyle { Compass, Clamp }

    public static WaypointSystem Instance { get; private set; }

    public Camera Camera;
    public OffscreenStyle Style = OffscreenStyle.Compass;
    public float CompassSize = 1f;
    public float SafeMargin = 0.05f;

    void Awake()
    {
        Instance = this;
    }
}
