/*
 * Switches the car's night lights to match the level at start, then fades the blob shadow and
 * light materials out while CarController reports a wheel off the ground, and back in otherwise.
 */
using UnityEngine;

public class BlobOnGround : MonoBehaviour
{
	public GameObject[] NightLights;
    private CarController car_contr;
    [SerializeField]private Material blobShadow, blobLight;
    private Color ToHide = new Color(0,0,0,0.3f);
    private Color ToShow = new Color(0, 0, 0, 0.8f);
    private Color ToHideLight = new Color(0, 0, 0, 0f);
    private Color ToShowLight = new Color(1, 1, 1, 1);
    void Start()
    {
        car_contr = GetComponent<CarController>();
		foreach (var item in NightLights) {
			item.SetActive(Level.Instance.isNightLevel);
		}
    }
    void Update()
    {
        if (car_contr.anyDisGround)
        {
            // Each frame closes 20% of the remaining colour gap, so the fade follows frame rate
            // and eases toward the target rather than reaching it at a set time.
            blobShadow.color = Color.Lerp(blobShadow.color, ToHide, 0.2f);
            blobLight.color = Color.Lerp(blobLight.color, ToHideLight, 0.2f);
        }
        else
        {
            blobShadow.color = Color.Lerp(blobShadow.color,ToShow,0.2f);
            blobLight.color = Color.Lerp(blobLight.color, ToShowLight, 0.2f);
        }
    }
}
