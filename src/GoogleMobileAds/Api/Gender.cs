namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Listing of all gender values used during targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// First member, so 0 and the default value.
        /// </summary>
        Unknown,

        Male,

        Female
    }
}
