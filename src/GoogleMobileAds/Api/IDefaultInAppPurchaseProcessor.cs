using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Processes the result of an InApp purchase.
	/// </summary>
	public interface IDefaultInAppPurchaseProcessor
	{
		/// <summary>
		/// Callback indicating that an InApp purchase has successfully completed.
		/// </summary>
		/// <param name="result">Result containing data identifying the purchase.</param>
		void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

		/// <summary>
		/// Checks if a purchase for the given SKU is valid and if the item should be charged for it.
		/// This method is invoked when there is an incoming InApp purchase.
		/// </summary>
		/// <returns>True if the purchase is valid and the SKU evaluates to a purchase that should be
		/// charged to the user.</returns>
		/// <param name="sku">SKU of the purchase to evaluate.</param>
		bool IsValidPurchase(string sku);

		/// <summary>
		/// The Google Play public key for this app.
		/// </summary>
		string AndroidPublicKey { get; }
	}
}
