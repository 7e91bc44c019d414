// Stands in for Unity Standard Assets' WaypointProgressTracker in its plainest form: each frame the progress
// point moves to the car's place along the route and the target a fixed distance ahead of it.
using UnityEngine;

public class WaypointProgressTracker : MonoBehaviour
{
    public Vector3[] route;
    public float lookAhead = 20f;
    public Transform target;
    public Transform progressPoint;

    void Update()
    {
        // The nearest point of the route's segments, as a distance along the route.
        float along = 0, best = float.MaxValue, progress = 0;
        for (int i = 0; i + 1 < route.Length; i++)
        {
            Vector3 segment = route[i + 1] - route[i];
            float length = segment.magnitude;
            float t = Mathf.Clamp01(Vector3.Dot(transform.position - route[i], segment) / (length * length));
            float distance = Vector3.Distance(route[i] + segment * t, transform.position);
            if (distance < best)
            {
                best = distance;
                progress = along + t * length;
            }
            along += length;
        }
        progressPoint.position = PointAt(progress);
        target.position = PointAt(progress + lookAhead);
    }

    /// <summary>The route's point at that distance along it (its last point past the end).</summary>
    Vector3 PointAt(float distance)
    {
        for (int i = 0; i + 1 < route.Length; i++)
        {
            float length = Vector3.Distance(route[i], route[i + 1]);
            if (distance <= length)
                return Vector3.Lerp(route[i], route[i + 1], distance / length);
            distance -= length;
        }
        return route[route.Length - 1];
    }
}
