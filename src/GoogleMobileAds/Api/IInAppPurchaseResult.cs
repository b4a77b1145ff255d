namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Passed to ProcessCompletedInAppPurchase. FinishPurchase is called once the product has been
    /// granted.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product identifier of the in app purchase.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Call when the purchased product is successfully rewarded the user.
        /// </summary>
        void FinishPurchase();
    }
}
