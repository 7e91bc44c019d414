/*
 * Serializable group of four float car tuning values, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct CarParams
{

    public float Speed;
    public float Acceleration;
    public float Handling;
    public float Breaking;
}
