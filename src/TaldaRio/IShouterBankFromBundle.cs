namespace TaldaRio
{
    /// <summary>
    /// Interface for Shouter banks that depend on bundles.
    /// </summary>
    public interface IShouterBankFromBundle
    {
		/// <summary>
		/// Called when the bundle the shouter depended on is destroyed.
		/// </summary>
	    void OnBundleDestroyed();
    }
}
