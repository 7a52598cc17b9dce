using System;
using TaldaRio.UI.Currency;
using UnityEngine.Purchasing;

namespace TaldaRio
{
	/// <summary>
	/// Purchases through the device's app store, of the products the game server lists for it.
	/// </summary>
	public class DevicePaymentSystem : IPaymentSystem<DevicePaymentSystem, DeviceProduct>
	{
		public DevicePaymentSystem(StoreSKUManager.StoreProductDefinition[] definitions)
		{
			Products = Array.ConvertAll(definitions, definition => new DeviceProduct(definition.sku, definition.type));
		}

		public DeviceProduct[] Products { get; private set; }

		public void BeginPurchase(DeviceProduct product, PaymentZone z, OnPurchaseFinishedDelegate callback)
		{
			AppStore.Purchase(product.Sku, delegate(string storeReceipt) {
				callback(new PaymentReceipt(product.Sku, PaymentReceipt.PaymentState.Success, storeReceipt));
			}, delegate(PurchaseFailureReason reason) {
				callback(new PaymentReceipt(product.Sku, reason == PurchaseFailureReason.UserCancelled ? PaymentReceipt.PaymentState.Cancelled : PaymentReceipt.PaymentState.Failed));
			});
		}
	}

	public class DeviceProduct : IProduct<DevicePaymentSystem, DeviceProduct>
	{
		public DeviceProduct(string sku, ProductType type)
		{
			Sku = sku;
			Type = type;
		}

		public string Sku { get; private set; }
		public ProductType Type { get; private set; }
	}
}
