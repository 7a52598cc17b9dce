/*
 * Fetches the purchasable store products for this device from the game server and turns them into
 * SKU and product type pairs for Unity IAP. RequestDevicePayments builds the request URL. Outside
 * play mode it uses a blocking WWW request, and at runtime it uses the shared HTTPClient. Both
 * paths report transport errors straight to the callback and otherwise pass the body to
 * ParseResponse. Failed requests and unusable top-level responses give the callback an empty array
 * with false; a parsed product array gives true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TaldaRio.Extensions;
using UnityEngine.Purchasing;

namespace TaldaRio
{
	public static class StoreSKUManager
	{
		/// <summary>
		/// Pairs a store SKU with its Unity IAP product type, taken from one entry of the server's
		/// product array.
		/// </summary>
		public class StoreProductDefinition
		{
			public string sku;
			public ProductType type;

			public StoreProductDefinition(string sku, ProductType type)
			{
				this.sku = sku;
				this.type = type;
			}
		}

		private const CommonLogCategories LOG_CATEGORY = CommonLogCategories.StoreSKUs;
		private const string GAME_VERSION_ARGUMENT = "version";
		private const string CONSUMABLE_PRODUCT_VALUE = "InAppProduct";
		private const string SUBSCRIPTION_PRODUCT_VALUE = "SubscriptionProduct";

		public static void RequestDevicePayments(Action<StoreProductDefinition[], bool> onRequest)
		{
			PSLog.L(LOG_CATEGORY).Invoke(PSLog.Format(LOG_CATEGORY, "Requesting SKU's"));

			// The path has the form {host}/api/payment/{platform}/{game}/devicePayments; BuildURL
			// then adds the game version label under the 'version' argument.
			string url = string.Format("{0}/api/payment/{1}/{2}/devicePayments", ProjectSettings.GetGameHost(), ProjectSettings.GetPlatformLabel(), ProjectSettings.GetGameName());
			var args = new Dictionary<string, string>();
			args.Add(GAME_VERSION_ARGUMENT, ProjectSettings.GetGameVersionLabel());
			url = url.BuildURL(args, false);

			// Outside play mode the editor path finishes the request before returning, so
			// onRequest runs before RequestDevicePayments returns.
			if (!UnityEngine.Application.isPlaying)
			{
				EditorGet(url, onRequest);
			}
			else
			{
				RuntimeGet(url, onRequest);
			}
		}

		private static void EditorGet(string url, Action<StoreProductDefinition[], bool> onRequest)
		{
			UnityEngine.WWW www = new UnityEngine.WWW(url);
			// Spins on isDone, blocking the calling thread until the download completes.
			while (!www.isDone)
			{
			}

			if (www.error != null)
			{
				PSLog.E(LOG_CATEGORY).Invoke(PSLog.Format(LOG_CATEGORY, "Requesting SKU's with error: {0}", www.error));
				onRequest(new StoreProductDefinition[0], false);
				return;
			}

			ParseResponse(www.text, onRequest);
		}

		private static void RuntimeGet(string url, Action<StoreProductDefinition[], bool> onRequest)
		{
			HTTPClient.Instance.Get(url, delegate(HTTPClient.ResponseData response) {
				if (response.HasError)
				{
					PSLog.E(LOG_CATEGORY).Invoke(PSLog.Format(LOG_CATEGORY, "Requesting SKU's with error: {0}", response.DisplayError));
					onRequest(new StoreProductDefinition[0], false);
					return;
				}
				ParseResponse(response.Data, onRequest);
			});
		}

		private static void ParseResponse(string response, Action<StoreProductDefinition[], bool> onRequest)
		{
			Hashtable hash = response.FromJSONString();
			if (hash == null)
			{
				PSLog.E(LOG_CATEGORY).Invoke(PSLog.Format(LOG_CATEGORY, "Couldn't parse server response: {0}", response));
				onRequest(new StoreProductDefinition[0], false);
				return;
			}

			// Products sit under the key returned by GetPaymentPlatform. For example, an array
			// [{"pack1": "InAppProduct"}] under that key yields one Consumable definition with SKU
			// pack1.
			ArrayList products = hash[ProjectSettings.GetPaymentPlatform()] as ArrayList;
			if (products == null)
			{
				PSLog.E(LOG_CATEGORY).Invoke(PSLog.Format(LOG_CATEGORY, "Expecting an array in server response: {0}", response));
				onRequest(new StoreProductDefinition[0], false);
				return;
			}

			List<StoreProductDefinition> productsList = new List<StoreProductDefinition>(products.Count);

			for(int i = 0; i < products.Count; i++)
			{
				Hashtable productEntry = products[i] as Hashtable;
				if (productEntry == null)
				{
					PSLog.W(LOG_CATEGORY).Invoke(PSLog.Format(LOG_CATEGORY, "Expecting an object as array {0}th element of array: {1}", i, response));
					continue;
				}

				// Each entry is read as a single-key object: the first key is the SKU and its
				// value is the type string. An empty object leaves key null, and the Hashtable
				// indexer throws on a null key. An unknown or non-string value makes
				// GetProductType throw. In every case the catch logs the entry and skips it, and
				// the loop continues with the rest.
				string key = null;
				try
				{
					foreach (object objKey in productEntry.Keys)
					{
						key = objKey as string;
						break;
					}

					ProductType pType = GetProductType(productEntry[key] as string);
					productsList.Add(new StoreProductDefinition(key, pType));
				}
				catch (Exception e)
				{
					// key can still be null here, so the whole entry is serialized for the log
					// instead.
					PSLog.E(LOG_CATEGORY).Invoke(PSLog.Format(LOG_CATEGORY, "Error parsing product {0} with error: {1}", key ?? productEntry.ToJSONString(), e.Message));
				}
			}

			// Reports success even when every entry was skipped.
			onRequest(productsList.ToArray(), true);
		}

		/// <summary>
		/// Matches only the two server strings, case-sensitively. Any other string throws
		/// InvalidDataException, and a null string throws on the Equals call.
		/// </summary>
		private static ProductType GetProductType(string typeString)
		{
			if (typeString.Equals(CONSUMABLE_PRODUCT_VALUE))
			{
				return ProductType.Consumable;
			}
			else if (typeString.Equals(SUBSCRIPTION_PRODUCT_VALUE))
			{
				return ProductType.Subscription;
			}

			throw new InvalidDataException("Invalid product type received");
		}
	}
}
