// Stands in for Unity Standard Assets' AutoCam camera rig: keeps the target it follows.
using UnityEngine;

public class AutoCam : MonoBehaviour
{
    public Transform Target;

    public void SetTarget(Transform newTransform)
    {
        Target = newTransform;
    }
}
