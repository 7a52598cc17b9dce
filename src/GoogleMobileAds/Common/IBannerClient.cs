using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Banner client interface. Banner clients are responsible for wrapping the underlying
	/// Google Mobile Ads SDK APIs used to load and display banner ads.
	/// </summary>
	internal interface IBannerClient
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

		// Creates a new banner view. If a banner was previously created it will be destroyed.
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

		// Loads a new ad using the specified ad request. If the ad is null then no operation
		// is performed.
		void LoadAd(AdRequest request);

		// Displays the banner view if it is previously hidden.
		void ShowBannerView();

		// Hides the banner view if it is previously being displayed.
		void HideBannerView();

		// Destroys a previously created banner view.
		void DestroyBannerView();
	}
}
