// Stand-in for the Unity IAP package (UnityEngine.Purchasing): the product types, and the device's app store (its billing
// service), which no program can reach here: it answers every purchase unpaid unless a test's own call says otherwise.
using System;

namespace UnityEngine.Purchasing
{
    // Unity's numbers are kept for the values that stay.
    public enum ProductType { Consumable = 0, Subscription = 2 }

    public enum PurchaseFailureReason { UserCancelled = 4, PaymentDeclined = 5 }

    public static class AppStore
    {
        static bool payNext;
        static PurchaseFailureReason failNext = PurchaseFailureReason.PaymentDeclined;
        static int transactions;

        // For tests only: how the next purchase ends, paid or failed for the reason given; later ones answer unpaid again.
        public static void AnswerNext(bool paid, PurchaseFailureReason failure = PurchaseFailureReason.PaymentDeclined)
        {
            payNext = paid;
            failNext = failure;
        }

        // Buys the product: onPaid gets the store's receipt, onFailed the reason (PaymentDeclined unless a test said otherwise).
        public static void Purchase(string productId, Action<string> onPaid, Action<PurchaseFailureReason> onFailed)
        {
            bool paid = payNext;
            PurchaseFailureReason failure = failNext;
            AnswerNext(false);
            if (paid) onPaid("{\"Store\":\"AppStore\",\"TransactionID\":\"" + ++transactions + "\",\"ProductId\":\"" + productId + "\"}");
            else onFailed(failure);
        }
    }
}
