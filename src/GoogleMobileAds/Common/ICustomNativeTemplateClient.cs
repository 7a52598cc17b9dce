using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// CustomNativeTemplate interface. All methods as defined in the public
	/// CustomNativeTemplateAd interface and are documented there.
	/// </summary>
	internal interface ICustomNativeTemplateClient
	{
		string GetTemplateId();

		/// <summary>
		/// Image assets come back as raw bytes and text assets as strings, both looked up by asset
		/// key.
		/// </summary>
		byte[] GetImageByteArray(string key);

		List<string> GetAvailableAssetNames();

		string GetText(string key);

		void PerformClick(string assetName);

		void RecordImpression();
	}
}
