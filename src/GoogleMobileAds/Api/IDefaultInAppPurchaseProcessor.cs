namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implemented by the app for the default purchase flow. It supplies the Android public key for
    /// validation, filters SKUs through IsValidPurchase and receives completed purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Gets your public key from the Google Play Developer Console. Used for validating in app purchases.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }

        /// <summary>
        /// Returns a Boolean indicating whether a purchase with the specified SKU should proceed.
        /// </summary>
        /// <returns><c>true</c>, if the SKU is valid, <c>false</c> otherwise.</returns>
        /// <param name="sku">The in app purchase product SKU.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Called when an in app purchase is successfully processed.
        /// </summary>
        /// <param name="result">The in app purchase result.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
    }
}
