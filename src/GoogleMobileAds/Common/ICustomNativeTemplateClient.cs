using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The keys for GetText and GetImageByteArray, and the name passed to PerformClick, come from
    /// GetAvailableAssetNames. Check GetTemplateId first, because different templates expose
    /// different assets.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// Returns the templateId of this Custom Native template ad; used to distinguish among
        /// multiple types of Custom Native ads.
        string GetTemplateId();

        /// Used from <see cref="CustomNativeTemplateAd.GetImageByteArray"/>.
        byte[] GetImageByteArray(string key);

        /// Used from <see cref="CustomNativeTemplateAd.AvailableAssetNames"/>.
        List<string> GetAvailableAssetNames();

        /// Used from <see cref="CustomNativeTemplateAd.GetText"/>.
        string GetText(string key);

        /// Used from <see cref="CustomNativeTemplateAd.PerformClick"/>.
        void PerformClick(string assetName);

        /// Used from <see cref="CustomNativeTemplateAd.RecordImpression"/>.
        void RecordImpression();
    }
}
