using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Represents the AdLoader class, which is used to request native ads.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Occurs when an ad has failed to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when a custom native template ad is received.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad with an AdRequest.
        /// </summary>
        /// <param name="request">The AdRequest to be loaded.</param>
        void LoadAd(AdRequest request);
    }
}
