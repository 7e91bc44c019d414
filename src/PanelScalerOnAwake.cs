/*
 * At Awake, scales the panel uniformly in X and Y in proportion to the screen height.
 */
using UnityEngine;

public class PanelScalerOnAwake : MonoBehaviour
{
    private RectTransform rect;
    [SerializeField]
    private float height = 300;
    [SerializeField]
    private float MultiplyBasedOnheightScreen = 0.65f;
    private void Awake()
    {
        rect = gameObject.GetComponent<RectTransform>();
       

        // Example: 1080 / 300 * 0.65 = 2.34; the result overwrites the serialized factor.
        MultiplyBasedOnheightScreen = Screen.height / height * MultiplyBasedOnheightScreen;

        rect.localScale = new Vector3(1*MultiplyBasedOnheightScreen, 1 * MultiplyBasedOnheightScreen, 1);
    }
}
