/*
 * Generic payment contract whose type parameters refer to each other, so a payment system accepts
 * only products declared for that same system type.
 */
namespace TaldaRio
{
	/// <summary>
	/// Interface for PaymentSystems.
	/// </summary>
	public interface IPaymentSystem<TPaymentSystem, TProduct> 
		where TPaymentSystem : IPaymentSystem<TPaymentSystem, TProduct>
		where TProduct : IProduct<TPaymentSystem, TProduct>
	{
		void BeginPurchase(TProduct product, PaymentZone z, OnPurchaseFinishedDelegate callback);
	}
}
