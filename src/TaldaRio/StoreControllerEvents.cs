/*
 * Gives payment systems a BeginPurchase extension that hands the purchase to the shared
 * StoreController. Also defines the events that controller raises once it has set up device
 * payments and after each purchase ends.
 */
#pragma warning disable 1591

using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using TaldaRio.Events;
using TaldaRio.Extensions;
using TaldaRio.UI.Controls;
using TaldaRio.UI.Currency;
using TaldaRio.UI.UITypes;

namespace TaldaRio
{
    public static class PaymentSystemExt
    {
        /// <summary>
        /// With the default arguments no callback runs, the built-in toast texts are used and a
        /// notification is shown.
        /// </summary>
        public static void BeginPurchase<TPaymentSystem, TProduct>(this TPaymentSystem paySystem, TProduct product, PaymentZone z, StoreController.StorePurchaseCallback callback = null, string customCompleteKey = null, string customFailedKey = null, bool showNotification = true) where TPaymentSystem : IPaymentSystem<TPaymentSystem, TProduct> where TProduct : IProduct<TPaymentSystem, TProduct>
        {
            StoreController.Instance.BeginPurchase(paySystem, product, z, callback, customCompleteKey, customFailedKey, showNotification);
        }
    }

    public abstract class StoreControllerEvent : BaseEvent
    {
        protected StoreControllerEvent(Hashtable data = null) : base(data) { }
    }

    /// <summary>
    /// Raised once the server's product list has been answered and DevicePayments has been set.
    /// </summary>
    public class StoreControllerInitializedEvent : StoreControllerEvent
    {
        public StoreControllerInitializedEvent() { }
    }

    /// <summary>
    /// Each outcome event carries the receipt and payment zone it was given; StoreController raises
    /// exactly one of success, cancelled or failed per purchase, chosen from the receipt's state.
    /// </summary>
    public abstract class StoreControllerOnPurchaseEvent : StoreControllerEvent
    {
        protected StoreControllerOnPurchaseEvent(PaymentReceipt receipt, PaymentZone z)
        {
            Receipt = receipt;
            PaymentZone = z;
        }

        public PaymentReceipt Receipt { get; private set; }
        public PaymentZone PaymentZone { get; private set; }
    }

    public class StoreControllerOnPurchaseSuccessEvent : StoreControllerOnPurchaseEvent
    {
        public StoreControllerOnPurchaseSuccessEvent(PaymentReceipt receipt, PaymentZone z) : base(receipt, z) { }
    }

    public class StoreControllerOnPurchaseCancelledEvent : StoreControllerOnPurchaseEvent
    {
        public StoreControllerOnPurchaseCancelledEvent(PaymentReceipt receipt, PaymentZone z) : base(receipt, z) { }
    }

    public class StoreControllerOnPurchaseFailedEvent : StoreControllerOnPurchaseEvent
    {
        public StoreControllerOnPurchaseFailedEvent(PaymentReceipt receipt, PaymentZone z) : base(receipt, z) { }
    }
}

#pragma warning restore 1591
