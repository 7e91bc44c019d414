using UnityEngine;

/// <summary>
/// On a menu car's "body": shows the chosen wheel set and decal (only that one active) and cycles
/// the body's paint through Colors.
/// </summary>
public class CarShaderController : MonoBehaviour
{
    public int wheellId;
    public int decalId;
    public GameObject[] Wheels;
    public GameObject[] Decals;
    public Color[] Colors;
    int colorId;

    public void SetWheels()
    {
        ShowOnly(Wheels, wheellId);
    }

    public void SetDecal()
    {
        ShowOnly(Decals, decalId);
    }

    /// <summary>Moves the id by step, wrapping around both ends.</summary>
    public void ChangeWheel(int step)
    {
        wheellId = Wrap(wheellId + step, Wheels.Length);
        SetWheels();
    }

    public void ChangeDecal(int step)
    {
        decalId = Wrap(decalId + step, Decals.Length);
        SetDecal();
    }

    public void ChangeColor()
    {
        colorId = Wrap(colorId + 1, Colors.Length);
        GetComponent<Renderer>().material.color = Colors[colorId];
    }

    static int Wrap(int id, int count)
    {
        return count == 0 ? 0 : (id % count + count) % count;
    }

    static void ShowOnly(GameObject[] items, int id)
    {
        for (int i = 0; i < items.Length; i++)
            items[i].SetActive(i == id);
    }
}
