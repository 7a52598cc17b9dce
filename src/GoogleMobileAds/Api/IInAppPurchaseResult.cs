using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// An abstraction of an InAppPurchase result.
	/// </summary>
	public interface IInAppPurchaseResult
	{
		/// <summary>
		/// Gets the purchased product ID.
		/// </summary>
		string ProductId { get; }

		/// <summary>
		/// Completes a supported, consumable in app purchase and notifies the billing framework.
		/// No action is taken otherwise.
		/// </summary>
		/// <description>
		/// When a purchase is finished, the user is credited the amount of currency as purchased in
		/// the InApp Payload, and if successful, the purchase will be completed, freeing up
		/// the SKU for additional purchases.
		///
		/// Subscription purchases do not need to be finished, as they cannot be consumed.
		/// </description>
		void FinishPurchase();
	}
}
