using UnityEngine;

/// <summary>
/// Interstitial ads through GoogleMobileAd, with a cool-down between shows.
/// </summary>
public class AdmobAd : MonoBehaviour
{
    public static AdmobAd Instance { get; private set; }

    public float CoolDownSeconds = 60f;
    float lastShowTime = float.NegativeInfinity;

    /// <summary>True before any show and once the cool-down has passed.</summary>
    public bool isCoolTimeToShowAD
    {
        get { return Time.time - lastShowTime >= CoolDownSeconds; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GoogleMobileAd.Init();
        // The next ad loads once the shown one opens; removing first keeps one handler per level load.
        GoogleMobileAd.OnInterstitialOpened -= GoogleMobileAd.LoadInterstitialAd;
        GoogleMobileAd.OnInterstitialOpened += GoogleMobileAd.LoadInterstitialAd;
        GoogleMobileAd.LoadInterstitialAd();
    }

    public void Show()
    {
        GoogleMobileAd.ShowInterstitialAd();
        lastShowTime = Time.time;
    }
}
