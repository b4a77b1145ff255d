namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender options for targeting ad requests.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male.
        /// </summary>
        Male,

        /// <summary>
        /// Female.
        /// </summary>
        Female
      }
}
