using UnityEngine;

/// <summary>
/// Base of the waypoint markers. The widget lives in viewport space (0..1) and its content is its
/// child objects.
/// </summary>
public class WaypointWidget : MonoBehaviour
{
    [SerializeField] protected Waypoint m_Waypoint;
    protected Transform m_CachedTransform;
    protected float m_AlphaFactor = 1f;

    protected virtual void Awake()
    {
        m_CachedTransform = transform;
    }

    protected virtual void Update()
    {
        m_AlphaFactor = 1f;
    }

    /// <summary>
    /// The waypoint's viewport position with depth in z; without a waypoint or camera the widget's
    /// own position.
    /// </summary>
    protected Vector3 GetScreenPos()
    {
        if (m_Waypoint == null || WaypointSystem.Instance.Camera == null)
            return transform.localPosition;
        return WaypointSystem.Instance.Camera.WorldToViewportPoint(m_Waypoint.transform.position);
    }

    protected bool OnScreen(Vector3 pos)
    {
        return pos.z > 0 && pos.x >= 0 && pos.x <= 1 && pos.y >= 0 && pos.y <= 1;
    }

    protected virtual void Enable(bool enable)
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(enable);
    }

    protected virtual void Position(Vector3 screenPos)
    {
        m_CachedTransform.localPosition = screenPos;
    }
}
