/*
 * Keeps one bottom-of-screen banner ad across scene loads: Start creates and loads it once, then a
 * coroutine reloads the same view with a fresh request every 60 seconds.
 */
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;

public class AdmobAds : MonoBehaviour
{
    BannerView bannerView;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        MakeBanner();
    }

    void MakeBanner()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        RequestBanner();
        StartCoroutine(RefreshBanner());
    }

    void RequestBanner()
    {
        var request = new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .Build();
        bannerView.LoadAd(request);
    }

    private IEnumerator RefreshBanner()
    {
        // The loop has no exit, so the refresh runs until this behaviour stops.
        while (true)
        {
            yield return new WaitForSeconds(60);
            RequestBanner();
        }
    }

}
