namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Resolution of a custom in app purchase.
	/// </summary>
	public enum PurchaseResolutionType
	{
		/// <summary>
		/// Failure is 0, so an unset resolution reads as Failure.
		/// </summary>
		Failure = 0,
		Success = 1,
		Cancelled = 2,
		InvalidProduct = 3
	}
}
