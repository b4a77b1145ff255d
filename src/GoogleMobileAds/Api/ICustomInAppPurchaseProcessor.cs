namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implemented by a custom in app purchase processor.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Called when an ad gives a request to process an in app purchase.
        /// </summary>
        /// <param name="purchase">The in app purchase request object.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
