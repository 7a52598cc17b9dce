using TaldaRio.Events;
using TaldaRio.UI.Currency;

namespace TaldaRio.UI.Controls
{
	/// <summary>
	/// Sets up the device payments from the game server's product list and runs purchases,
	/// raising the StoreController events for how each one ended.
	/// </summary>
	public class StoreController : PersistentSingleton<StoreController, ReuseGameObject>
	{
		public delegate void StorePurchaseCallback(PaymentReceipt receipt);

		private const string PURCHASE_COMPLETE = "Purchase complete";
		private const string PURCHASE_FAILED = "Purchase failed";

		/// <summary>
		/// Null until the server's product list has arrived; empty when it could not be read.
		/// </summary>
		public DevicePaymentSystem DevicePayments { get; private set; }

		public void Initialize()
		{
			StoreSKUManager.RequestDevicePayments(delegate(StoreSKUManager.StoreProductDefinition[] products, bool success) {
				DevicePayments = new DevicePaymentSystem(products);
				GlobalEventManager.Raise(new StoreControllerInitializedEvent());
			});
		}

		/// <summary>
		/// The custom keys replace the notification's title; cancelled and failed purchases show
		/// the failure one.
		/// </summary>
		public void BeginPurchase<TPaymentSystem, TProduct>(TPaymentSystem paySystem, TProduct product, PaymentZone z, StorePurchaseCallback callback, string customCompleteKey, string customFailedKey, bool showNotification) where TPaymentSystem : IPaymentSystem<TPaymentSystem, TProduct> where TProduct : IProduct<TPaymentSystem, TProduct>
		{
			paySystem.BeginPurchase(product, z, delegate(PaymentReceipt receipt) {
				bool paid = receipt.State == PaymentReceipt.PaymentState.Success;
				if (paid)
				{
					GlobalEventManager.Raise(new StoreControllerOnPurchaseSuccessEvent(receipt, z));
				}
				else if (receipt.State == PaymentReceipt.PaymentState.Cancelled)
				{
					GlobalEventManager.Raise(new StoreControllerOnPurchaseCancelledEvent(receipt, z));
				}
				else
				{
					GlobalEventManager.Raise(new StoreControllerOnPurchaseFailedEvent(receipt, z));
				}

				if (callback != null)
				{
					callback(receipt);
				}

				if (showNotification && paid)
				{
					ToastManager.FireInfoToast(customCompleteKey ?? PURCHASE_COMPLETE, product.Sku);
				}
				else if (showNotification)
				{
					ToastManager.FireErrorToast(customFailedKey ?? PURCHASE_FAILED, product.Sku);
				}
			});
		}
	}
}
