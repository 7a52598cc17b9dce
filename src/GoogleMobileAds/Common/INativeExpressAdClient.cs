using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// NativeExpressAdView Client. Underlying client that wraps the platform specific
	/// NativeExpressAd used to request native ads.
	/// </summary>
	internal interface INativeExpressAdClient
	{
		// DFP events.
		event EventHandler<EventArgs> OnAdLoaded;
		/// <summary>
		/// Only the failure event has its own args type. The loaded, opening, closed and
		/// leaving-application events pass plain EventArgs, so handlers get no extra data from
		/// them.
		/// </summary>
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<EventArgs> OnAdOpening;
		event EventHandler<EventArgs> OnAdClosed;
		event EventHandler<EventArgs> OnAdLeavingApplication;

		// Creates a new native express ad view. If a native express ad has been previously created
		// it will be destroyed.
		void CreateNativeExpressAdView(
			string adUnitId, AdSize adSize, AdPosition position);

		// Loads a new ad using the specified ad request. If the ad is null then no operation
		// is performed.
		void LoadAd(AdRequest request);

		// Displays the ad if it is hidden.
		void ShowNativeExpressAdView();

		// Hides the ad if it is being displayed.
		void HideNativeExpressAdView();

		// Destroys the current native express ad view.
		void DestroyNativeExpressAdView();
	}
}
