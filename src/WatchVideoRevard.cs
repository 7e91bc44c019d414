/*
 * Slides a UI button on screen while an interstitial ad is ready and the cooldown allows it.
 * Pressing the button shows the ad, and once the ad opens the player is paid 500 cash.
 */
using UnityEngine;

public class WatchVideoRevard : MonoBehaviour {

    public bool Inited
    {
        get { return GoogleMobileAd.IsInterstitialReady; }
    }

    public Vector2 hiddenPos;
    public Vector2 showPos;

    RectTransform rect;

	void Start () {
        rect = GetComponent<RectTransform>();
        rect.anchoredPosition = hiddenPos;

        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
           Show();
        });
	}
	
	void Update () {
        // Each frame covers a share of the remaining distance (Time.deltaTime * 3), so the button
        // eases toward its target instead of jumping.
        rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, (Inited && AdmobAd.Instance.isCoolTimeToShowAD) ? showPos : hiddenPos, Time.deltaTime * 3);
	}

    public void ADOpened()
    {
        PopUp.Instance.NewOkConfirm(null, null, null, "You got " + 500 + "$");
        UserData.AddCash(500);
        UpBorderValues.Instance.RefreshValues();
        // Unsubscribing here keeps one payout per press, so later ad openings do not pay again.
        GoogleMobileAd.OnInterstitialOpened -= ADOpened;
    }

    public void Show()
    {
        // One handler at most, and only while an ad is ready to open.
        GoogleMobileAd.OnInterstitialOpened -= ADOpened;
        if (Inited)
            GoogleMobileAd.OnInterstitialOpened += ADOpened;
        AdmobAd.Instance.Show();
    }
}
