namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Native ad types.
	/// </summary>
	public enum NativeAdType
	{
		/// <summary>
		/// Native Custom Template Ad
		/// </summary>
		CustomTemplate
	}
}
