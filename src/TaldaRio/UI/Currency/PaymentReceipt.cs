namespace TaldaRio.UI.Currency
{
	/// <summary>
	/// How a purchase of a product ended, with the store's receipt when it was paid.
	/// </summary>
	public class PaymentReceipt
	{
		public enum PaymentState
		{
			Success,
			Cancelled,
			Failed
		}

		public PaymentReceipt(string sku, PaymentState state, string storeReceipt = null)
		{
			Sku = sku;
			State = state;
			StoreReceipt = storeReceipt;
		}

		public string Sku { get; private set; }
		public PaymentState State { get; private set; }
		public string StoreReceipt { get; private set; }
	}
}
