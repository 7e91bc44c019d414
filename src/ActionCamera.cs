/*
 * Holds serializable camera values: idle and action pivots, an idle rotation, and three speeds.
 */
using UnityEngine;

[System.Serializable]
public struct ActionCamera
{
    
    public Vector3 PivotIdle;
    public Vector3 PivotAction;
    public Vector3 PivotIdleRotation;
    public float SpeedIdle;
    public float SpeedAction;
    public float TurnSpeed;
}
