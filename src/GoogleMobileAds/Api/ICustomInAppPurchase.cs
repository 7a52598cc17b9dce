using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Interface for custom In App Purchases.
	/// </summary>
	public interface ICustomInAppPurchase
	{
		/// <summary>
		/// Indicates the product ID for the current purchase.
		/// </summary>
		/// <value>The product ID.</value>
		string ProductId { get; }

		/// <summary>
		/// Records the resolution for the purchase.
		/// </summary>
		void RecordResolution(PurchaseResolutionType resolution);
	}
}
