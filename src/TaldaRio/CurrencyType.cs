using TaldaRio.Extensions;

namespace TaldaRio
{
	/// <summary>
	/// Currency type.
	/// </summary>
	public enum CurrencyType
	{
		/// <summary>
		/// The coins.
		/// </summary>
		Coins = 0,

		/// <summary>
		/// The credits.
		/// </summary>
		Credits = 1,

		/// <summary>
		/// The EXP.
		/// </summary>
		Exp = 2,

		/// <summary>
		/// The item pack.
		/// </summary>
		ItemPack = 3,

        // Experimental
        Subscription = 4,

		/// <summary>
		/// The points.
		/// </summary>
		Points = 254,        
	}
}
