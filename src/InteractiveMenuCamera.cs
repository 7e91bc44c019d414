using UnityEngine;

/// <summary>
/// The garage camera: eases its local position and rotation toward the pivot of the current state.
/// Pivots are indexed by CameraPivotState.
/// </summary>
public class InteractiveMenuCamera : MonoBehaviour
{
    public enum CameraPivotState { DynamicChange, ChoosingCar, ChoosingDecal, ChoosingRim }

    public static InteractiveMenuCamera Instance { get; private set; }

    public PivotLocation[] Pivots = new PivotLocation[4];
    public float Speed = 3f;
    public CameraPivotState CurrentState;

    void Awake()
    {
        Instance = this;
    }

    public void SetCurrentCameraState(CameraPivotState state)
    {
        CurrentState = state;
    }

    void Update()
    {
        PivotLocation pivot = Pivots[(int)CurrentState];
        float t = Time.deltaTime * Speed;
        transform.localPosition = Vector3.Lerp(transform.localPosition, pivot.PivotPos, t);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(pivot.PivotRotation), t);
    }
}
