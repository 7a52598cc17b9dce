/*
 * Tests the store's product list and purchase flow against a local game server that serves a
 * temporary data folder. The constructor writes a products.json with a GooglePlay list of valid
 * and malformed entries, plus a non-JSON payments file under a /bad host path. It also subscribes
 * Seen to the store controller's init and purchase events, so each test can read them back in
 * order as short strings. Dispose stops the server, deletes the folder, removes those listeners
 * and destroys any toast manager a test built.
 */
using TaldaRio;
using TaldaRio.Events;
using TaldaRio.UI.Controls;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Dominoes.Tests
{
    public class StoreTests : EngineTest, IDisposable
    {
        private readonly string data = Directory.CreateTempSubdirectory().FullName;
        private readonly GameServer.Server server;
        private readonly List<string> seen = new List<string>();
        private ToastManager toasts;
        private static ProjectSettings.GameSettingsData Settings => ProjectSettings.GetInstance().GameSettings;

        public StoreTests()
        {
            // Of these entries the tests expect only a, as Consumable, and c, as Subscription, to
            // survive; b and the empty object are logged as parse errors.
            File.WriteAllText(Path.Combine(data, "products.json"), "{\"GooglePlay\":[{\"a\":\"InAppProduct\"},{\"b\":\"Gift\"},{},5,{\"c\":\"SubscriptionProduct\"}]}");
            // Under GameHost/bad the server gives a file that is not JSON.
            string bad = Directory.CreateDirectory(Path.Combine(data, "files/bad/api/payment/android/dominoes")).FullName;
            File.WriteAllText(Path.Combine(bad, "devicePayments"), "not json");
            server = GameServer.Server.Start(GameServer.Server.FreePort(), data);
            Settings.GameHost = "http://127.0.0.1:" + server.Port;
            GlobalEventManager.AddListener<StoreControllerInitializedEvent>(Seen);
            GlobalEventManager.AddListener<StoreControllerOnPurchaseSuccessEvent>(Seen);
            GlobalEventManager.AddListener<StoreControllerOnPurchaseCancelledEvent>(Seen);
            GlobalEventManager.AddListener<StoreControllerOnPurchaseFailedEvent>(Seen);
            MakeController();
        }

        public void Dispose()
        {
            server.Stop(); Directory.Delete(data, true);
            GlobalEventManager.RemoveListener<StoreControllerInitializedEvent>(Seen);
            GlobalEventManager.RemoveListener<StoreControllerOnPurchaseSuccessEvent>(Seen);
            GlobalEventManager.RemoveListener<StoreControllerOnPurchaseCancelledEvent>(Seen);
            GlobalEventManager.RemoveListener<StoreControllerOnPurchaseFailedEvent>(Seen);
            if (toasts) DestroyImmediate(toasts.gameObject);
        }

        private void Seen<T>(T e) where T : StoreControllerEvent
        {
            StoreControllerOnPurchaseEvent purchase = e as StoreControllerOnPurchaseEvent;
            // A purchase event becomes its type name without the 25-character
            // StoreControllerOnPurchase prefix, followed by SKU and zone, for example "FailedEvent
            // a Store"; any other store event becomes "init".
            seen.Add(purchase == null ? "init" : typeof(T).Name.Substring(25) + " " + purchase.Receipt.Sku + " " + purchase.PaymentZone);
        }

        private string Ask(string hostPath)
        {
            string answer = null;
            // The host path is appended to GameHost, so "/none" and "/bad" ask the server for a
            // missing and a non-JSON payments file.
            Settings.GameHost = "http://127.0.0.1:" + server.Port + hostPath;
            // += on a null string yields just the appended text, and the pump stops once the
            // callback has run.
            StoreSKUManager.RequestDevicePayments((products, ok) => answer += ok + ":" + string.Join(",", products.Select(p => p.sku + "=" + p.type)));
            Pump(() => answer != null);
            return answer;
        }

        [Fact]
        public void DevicePaymentsGiveThePlatformsProductsInPlayAndOutOfIt()
        {
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal("True:a=Consumable,c=Subscription", Ask(""));
                Assert.Equal("False:", Ask("/none"));
                Assert.Equal("False:", Ask("/bad"));
                Settings.PaymentPlatform = "AppleAppStore";
                // products.json lists only GooglePlay, so another platform gets no products and
                // false.
                Assert.Equal("False:", Ask(""));
                Settings.PaymentPlatform = "GooglePlay";
                // Out of play mode the request goes through WWW.
                StandIn.Reset();
            }
            Assert.Contains(Log, l => l.Contains("Error parsing product b"));
            Assert.Contains(Log, l => l.Contains("Error parsing product {}"));
        }

        [Fact]
        public void StoreStartsWithGameControllerFromTheServersProducts()
        {
            Pump(() => seen.Count > 0);
            Assert.Equal("init", seen.Single());
            Assert.Equal("aConsumable cSubscription", string.Join(" ", StoreController.Instance.DevicePayments.Products.Select(p => p.Sku + p.Type)));
        }

        [Fact]
        public void PurchaseIsPaidOnlyWhenATestSaysSo()
        {
            WidgetToast[] shown = new WidgetToast[3];
            toasts = ToastTests.BuildToasts(shown);
            // Only a is on this payment system's list.
            DevicePaymentSystem payments = new DevicePaymentSystem(new[] { new StoreSKUManager.StoreProductDefinition("a", ProductType.Consumable) });
            DeviceProduct product = payments.Products[0];
            StoreController.StorePurchaseCallback done = receipt => seen.Add("callback " + receipt.State);
            // With no answer queued the app store does not pay, so this first purchase fails.
            payments.BeginPurchase(product, PaymentZone.Store, done);
            AppStore.AnswerNext(false, PurchaseFailureReason.UserCancelled);
            payments.BeginPurchase(product, PaymentZone.Lobby, done, showNotification: false);
            AppStore.AnswerNext(true);
            payments.BeginPurchase(product, PaymentZone.Game, done, "Thanks");
            // No callback is passed, so only the failed event is recorded.
            payments.BeginPurchase(product, PaymentZone.Game);
            // A product not on the server's list is refused without asking the app store, which would answer paid.
            AppStore.AnswerNext(true);
            payments.BeginPurchase(new DeviceProduct("z", ProductType.Consumable), PaymentZone.Store, done, showNotification: false);
            payments.BeginPurchase(product, PaymentZone.Store, done, showNotification: false);
            Assert.Equal(new[] { "FailedEvent a Store", "callback Failed", "CancelledEvent a Lobby", "callback Cancelled", "SuccessEvent a Game", "callback Success", "FailedEvent a Game", "FailedEvent z Store", "callback Failed", "SuccessEvent a Store", "callback Success" }, seen);
            StandIn.Frames(3);
            // Three toasts appear: the two failures that asked for a notification without a
            // message show Purchase failed, and the success shows its message. Purchases with
            // showNotification false show none, and the success toast's title is white.
            Assert.Equal("Purchase failed Thanks Purchase failed", string.Join(" ", shown.Select(t => t.GetChildLabel("Title").text)));
            Assert.Equal(Color.white, shown[1].GetChildLabel("Title").color);
        }
    }
}
