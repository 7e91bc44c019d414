// Stands in for the Google Mobile Ads plug-in's interstitials: no real ads; loads and opens answer on a later frame.
using System;
using UnityEngine;

public static class GoogleMobileAd
{
    public static bool IsInterstitialReady { get; private set; }
    public static event Action OnInterstitialOpened;

    static bool loading, opening;
    static Service service;

    public static void Init()
    {
        IsInterstitialReady = loading = opening = false;
        Engine.Print("[Ads] init");
    }

    public static void LoadInterstitialAd()
    {
        loading = true;
        Engine.Print("[Ads] load interstitial");
        Run();
    }

    public static void ShowInterstitialAd()
    {
        Engine.Print("[Ads] show interstitial" + (IsInterstitialReady ? "" : ": not ready"));
        if (!IsInterstitialReady)
            return;
        opening = true;
        Run();
    }

    // The hidden object whose Update answers the requests.
    static void Run()
    {
        if (service == null)
        {
            GameObject go = new GameObject("GoogleMobileAd");
            UnityEngine.Object.DontDestroyOnLoad(go);
            service = go.AddComponent<Service>();
        }
    }

    class Service : MonoBehaviour
    {
        void Update()
        {
            if (opening)
            {
                opening = IsInterstitialReady = false;
                Engine.Print("[Ads] interstitial opened");
                if (OnInterstitialOpened != null)
                    OnInterstitialOpened();
            }
            else if (loading)
            {
                loading = false;
                IsInterstitialReady = true;
                Engine.Print("[Ads] interstitial loaded");
            }
        }
    }
}
