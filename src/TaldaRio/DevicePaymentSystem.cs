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

		/// <summary>
		/// Sells only the products the system was made with; any other fails without asking the app store.
		/// </summary>
		public void BeginPurchase(DeviceProduct product, PaymentZone z, OnPurchaseFinishedDelegate callback)
		{
			if (!Array.Exists(Products, listed => listed.Sku == product.Sku))
			{
				callback(new PaymentReceipt(product.Sku, PaymentReceipt.PaymentState.Failed));
				return;
			}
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
