/*
 * Serializable record of an upgrade's object, image, rating, price, their text labels and
 * availability.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Upgrader {
	public GameObject GO;
	public RawImage rawImage;
	public int rating;
	public int price;
	public Text RatingText,PriceText;
	public bool isAvialableToBuy;
}
