using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image that can be tinted and turned: Color goes to the RawImage on this object, Rotation
/// (degrees, clockwise) to the local rotation.
/// </summary>
public class RotatableGUITexture : MonoBehaviour
{
    public Color Color
    {
        get { return GetComponent<RawImage>().color; }
        set { GetComponent<RawImage>().color = value; }
    }

    float m_Rotation;
    public float Rotation
    {
        get { return m_Rotation; }
        set
        {
            m_Rotation = value;
            transform.localRotation = Quaternion.Euler(0, 0, -value);
        }
    }
}
