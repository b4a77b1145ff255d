/*
 * Contract for a platform ad loader: LoadAd reports back through a failure event or a
 * custom-template-loaded event.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
