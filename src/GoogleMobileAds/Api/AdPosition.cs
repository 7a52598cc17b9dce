namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Screen positions for ad views.
	/// </summary>
	public enum AdPosition
	{
		/// <summary>
		/// Values are explicit, 0..6, so Top is the default.
		/// </summary>
		Top = 0,
		Bottom = 1,
		TopLeft = 2,
		TopRight = 3,
		BottomLeft = 4,
		BottomRight = 5,
		Center = 6
	}
}
