namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The different types of native ad templates.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template ad. See CustomNativeTemplateAd.
        /// </summary>
        CustomTemplate
    }
}
