namespace ChartboostSDK
{
	/**
	 * Any errors possible while interacting with an ad.
	 * 
	 * - `UriInvalid` - The deep-linking URL specified is invalid.
	 * - `UriUnrecognized` - The URL scheme on the deep-linking URL is not recognized.
	 * - `AgeGateFailure` - The age-gated dialog was not validated correctly.
	 * - `Internal` - Any other unlisted error.
	 */
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		/// <summary>
		/// Members have no explicit values, so they number from 0 and Internal is 3.
		/// </summary>
		Internal
	}
}
