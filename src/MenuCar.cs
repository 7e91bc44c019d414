/*
 * Serializable record of one car's object, four stat values, required rating and price.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MenuCar {
    public GameObject GO;
	public float Speed, Acceleration, Handling, Breaking;
	public int RatingRequried, Price;
}
