using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Handles the onCustomInAppPurchaseRequested event from Google Mobile Ads.
	/// </summary>
	public interface ICustomInAppPurchaseProcessor
	{
		/// <summary>
		/// Processes the custom in app purchase.
		/// </summary>
		/// <param name="purchase">The model of the in app purchase event. This allows you to discover
		/// what the product ID for the in app purchase is and also to record the resolution.</param>
		void ProcessInAppPurchase (ICustomInAppPurchase purchase);
	}
}
