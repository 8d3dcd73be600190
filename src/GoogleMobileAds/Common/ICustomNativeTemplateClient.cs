using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Represents a Native Custom Template Ad.
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the native custom format template ID.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the image asset for the given key as a byte array.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets a list of all of the asset names.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the string asset for the given key.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Simulates clicking the native ad asset corresponding to the given key.
        /// This method should be invoked whenever the user clicks an asset that
        /// should trigger the landing page open action (such as a button) or
        /// toggle video playback (if the asset is a video asset).
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression for the native ad.
        /// </summary>
        void RecordImpression();
    }
}
