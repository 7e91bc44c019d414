/*
 * Serializable pair of vectors holding a pivot position and a rotation.
 */
using UnityEngine;

[System.Serializable]
public struct PivotLocation
{
    public Vector3 PivotPos;
    public Vector3 PivotRotation;
}
