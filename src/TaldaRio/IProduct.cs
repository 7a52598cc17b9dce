using TaldaRio.UI.Currency;

namespace TaldaRio
{
	/// <summary>
	/// A product that its payment system sells under a store SKU.
	/// </summary>
	public interface IProduct<TPaymentSystem, TProduct>
		where TPaymentSystem : IPaymentSystem<TPaymentSystem, TProduct>
		where TProduct : IProduct<TPaymentSystem, TProduct>
	{
		string Sku { get; }
	}

	/// <summary>
	/// Where in the game a purchase was started.
	/// </summary>
	public enum PaymentZone
	{
		Store,
		Lobby,
		Game
	}

	public delegate void OnPurchaseFinishedDelegate(PaymentReceipt receipt);
}
