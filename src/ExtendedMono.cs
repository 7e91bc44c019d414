/*
 * Base behaviour that caches its Transform and marks itself ready once Init is called.
 */
using UnityEngine;

public class ExtendedMono : MonoBehaviour
{
    [System.NonSerialized]
    public Transform  myTransform;

    [System.NonSerialized]
    public bool Initialized;

    public virtual void Init()
    {
        myTransform = transform;
        Initialized = true;
    }
}
