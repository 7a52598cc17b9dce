namespace TaldaRio
{
	/// <summary>
	/// Interface for ad providers that can hide the current ad they are displaying.
	/// </summary>
	public interface IHideableAdProvider : IAdProvider
	{
		/// <summary>
		/// Hides the ad this provider is currently displaying.
		/// </summary>
		void HideAd();
	}
}
