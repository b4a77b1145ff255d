namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Handed to ICustomInAppPurchaseProcessor.ProcessInAppPurchase. The processor reports the
    /// outcome through RecordResolution.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product identifier of the in app purchase.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of the in app purchase.
        /// </summary>
        /// <param name="resolution">Resolution indicating whether a purchase succeeded or failed.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
