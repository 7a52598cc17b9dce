namespace TaldaRio
{
	/// <summary>
	/// Interface for animation banks that depend on bundles.
	/// </summary>
	public interface IAnimationBankFromBundle
	{
		/// <summary>
		/// Called when the bundle the animation depended on is destroyed.
		/// </summary>
		void OnBundleDestroyed();
	}
}
