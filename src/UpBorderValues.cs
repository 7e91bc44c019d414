using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's top bar with the player's cash and rating.
/// </summary>
public class UpBorderValues : MonoBehaviour
{
    public static UpBorderValues Instance { get; private set; }

    public Text CashText;
    public Text RatingText;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RefreshValues();
    }

    public void RefreshValues()
    {
        CashText.text = IntString.Int2StringSorted(UserData.currentCash());
        RatingText.text = IntString.Int2StringSorted(UserData.currentRating());
    }
}
