using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Adloader clients are responsible for native ad loaders.
	/// </summary>
	internal interface IAdLoaderClient
	{
		// Loading.
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		/// <summary>
		/// LoadAd returns void, so its result is reported through these two events.
		/// </summary>
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		// Initialize the loader with the request. Callbacks will be raised when
		// the loader completes
		void LoadAd(AdRequest request);
	}
}
