namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Purchase resolution type to record on an in app purchase request.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Indicates the purchase for the product failed.
        /// </summary>
        Failure,

        /// <summary>
        /// Indicates the purchase was successful and the user was rewarded.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates the purchase was cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Indicates the product SKU was invalid.
        /// </summary>
        InvalidProduct
    }
}
