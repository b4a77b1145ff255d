/*
 * Contract for reading a custom native template ad: template id, assets by key, asset names,
 * clicks and impressions.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    internal interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
